/// <summary>
/// Server addresses: this machine and the stand-in servers' ports. Fields, so that a test can
/// point them at servers of its own.
/// </summary>
class Define
{
    public static string LOGIN_SERVER_HOST = "127.0.0.1";
    public static int LOGIN_SERVER_PORT = 8300;
    public static string Web_server = "http://127.0.0.1:8500";
    public static string OSS_ADD = "http://127.0.0.1:8500/oss/";
}
