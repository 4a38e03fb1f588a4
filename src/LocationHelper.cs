/*
 * Reads one GPS fix through Unity's location service and computes great-circle distances between
 * coordinates. LocationHelp registers itself as the shared instance in Awake. GetLocation starts a
 * coroutine that starts the service, waits for it, copies the last reading into a LocationInfo and
 * stops the service. The callback gets that object on every path, with errcode and error filled in
 * when the service is off, times out or fails. The two distance methods apply the same formula to
 * different coordinate types.
 */
using UnityEngine;
using System.Collections;

public class LocationInfo
{
    public float latitude;  //纬度

    public float longitude; //经度  

    public float altitude; //海拔  

    public float horizontalAccuracy; //精度1  

    public float verticalAccuracy; //精度2  

    public double timestamp; //时间戳  

    public string error; //异常信息  

    public LocationError errcode; //异常代码  
}

/// <summary>
/// 获取GPS信息 协程回调类
/// </summary>
public class LocationHelp : MonoBehaviour
{
    public static GetLocationCallback GetUserLocation;

    public static LocationHelp _instance = null;

    public static LocationHelp Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // Each Awake overwrites the field, so Instance returns the last LocationHelp to wake.
        _instance = this;
    }

    /// <summary>  
    /// 获取位置信息.  
    /// </summary>  
    /// <param name="callback"></param>  
    public void GetLocation(GetLocationCallback callback)
    {
        StartCoroutine(GetGPS(callback));
    }

    private IEnumerator GetGPS(GetLocationCallback callback)
    {
        LocationInfo info = new LocationInfo();

        //Check whether user has location service enabled  
        if (!Input.location.isEnabledByUser)//判断用户设备是否已经启动GPS定位功能  
        {
            info.errcode = LocationError.ERROR_NOT_ENABLED;
            info.error = "用户未开启GPS";

            Debug.Log("用户未开启GPS");

            callback(info);

            yield break;
        }
        //Starts the location service.  
        Input.location.Start(5, 5); //启动服务  
        // Start takes a desired accuracy and an update distance, both 5 metres here. The loop
        // below polls once per second up to maxWait times, so a service still initializing after
        // about 5 seconds counts as a timeout.
        int maxWait = 5;

        //如果服务还没开启并且默认最大等待时间大于0  
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            //则等待一秒并最大等待时间减1  
            //使用这个协同的目的就在于此处，因为启动定位服务到获取位置信息需要时间，在此做最大等待时间倒计时，如果超时则获取信息失败停止定位服务  
            yield return new WaitForSeconds(1);
            maxWait--;
        }

        //判断是否超时  
        if (Input.location.status == LocationServiceStatus.Initializing)
        {
            info.errcode = LocationError.ERROR_TIMEOUT;
            info.error = "获取GPS信息超时";

            Debug.Log("获取GPS信息超时");
            Input.location.Stop();

            callback(info);

            yield break;
        }

        if (Input.location.status == LocationServiceStatus.Failed)
        {
            info.errcode = LocationError.ERROR_FAILED;
            info.error = "获取GPS信息失败";

            Debug.Log("获取GPS信息失败");
            Input.location.Stop();

            callback(info);

            yield break;
        }

        // On success only the coordinate fields are set; errcode and error keep their default
        // values.
        info.latitude = Input.location.lastData.latitude;
        info.longitude = Input.location.lastData.longitude;
        info.altitude = Input.location.lastData.altitude;
        info.horizontalAccuracy = Input.location.lastData.horizontalAccuracy;
        info.verticalAccuracy = Input.location.lastData.verticalAccuracy;
        info.timestamp = Input.location.lastData.timestamp;
        Input.location.Stop();

        callback(info);
    }

    /// <summary>  
    /// 根据坐标计算距离  
    /// </summary>  
    /// <param name="info1"></param>  
    /// <param name="info2"></param>  
    /// <returns></returns>  
    public static float GetDistance(LocationInfo info1, LocationInfo info2)
    {
        // A latitude beyond ±90 or a longitude beyond ±180 returns 0, the same value two identical
        // points give.
        if (Mathf.Abs(info1.latitude) > 90 || Mathf.Abs(info2.latitude) > 90)
            return 0f;

        if (Mathf.Abs(info1.longitude) > 180 || Mathf.Abs(info2.longitude) > 180)
            return 0f;

        float radLat1 = rad(info1.latitude);
        float radLat2 = rad(info2.latitude);
        float a = radLat1 - radLat2;
        float b = rad(info1.longitude) - rad(info2.longitude);
        // Haversine formula: the central angle is 2·asin(√(sin²(Δlat/2) + cos lat1·cos
        // lat2·sin²(Δlon/2))). For points one degree of latitude apart on one meridian, Δlat ≈
        // 0.017453 and the angle is also about 0.017453 rad.
        float result = 2 * Mathf.Asin(Mathf.Sqrt(Mathf.Pow(Mathf.Sin(a / 2), 2) + Mathf.Cos(radLat1) * Mathf.Cos(radLat2) * Mathf.Pow(Mathf.Sin(b / 2), 2)));

        // Multiplying by 6378.137, the Earth's equatorial radius in kilometres, gives kilometres,
        // about 111.3195 for the one-degree example. The next line rounds to four decimals, that
        // is, to 0.1 metre.
        result = result * 6378.137f;
        result = Mathf.Round(result * 10000) / 10000;
        return result;
    }

    /// <summary>
    /// 根据坐标计算距离  
    /// </summary>
    /// <param name="info1"></param>
    /// <param name="info2"></param>
    /// <returns></returns>
    public static float GetPlayerDistance(CmdBaofang.CPosition info1, CmdBaofang.CPosition info2)
    {
        // Same formula as GetDistance, with fY taken as latitude and fX as longitude, so the
        // result is also in kilometres.
        if (Mathf.Abs(info1.fY) > 90 || Mathf.Abs(info2.fY) > 90)
            return 0f;

        if (Mathf.Abs(info1.fX) > 180 || Mathf.Abs(info2.fX) > 180)
            return 0f;

        float radLat1 = rad(info1.fY);
        float radLat2 = rad(info2.fY);
        float a = radLat1 - radLat2;
        float b = rad(info1.fX) - rad(info2.fX);
        float result = 2 * Mathf.Asin(Mathf.Sqrt(Mathf.Pow(Mathf.Sin(a / 2), 2) + Mathf.Cos(radLat1) * Mathf.Cos(radLat2) * Mathf.Pow(Mathf.Sin(b / 2), 2)));

        result = result * 6378.137f;
        result = Mathf.Round(result * 10000) / 10000;
        return result;
    }

    private static float rad(float d)
    {
        // Degrees to radians, so 180 becomes π.
        return d * Mathf.PI / 180;
    }

    public delegate void GetLocationCallback(LocationInfo location);
}
