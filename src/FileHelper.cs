/*
 * Reads and writes text or bytes in the streaming assets folder and reads text from the persistent
 * data folder, through one shared instance created on first use. The persistent path is read once,
 * when that instance is built.
 */
using System;
using System.IO;
using UnityEngine;



class FileHelper
{
    private string _sysPath = string.Empty;

    public FileHelper()
    {
        _sysPath = Application.persistentDataPath;
    }

    static FileHelper _instance = null;

    internal static FileHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FileHelper();
            }
            return _instance;
        }
    }

	public string ReadStreamingFile(string name)
	{
		string content = string.Empty;
		string filePath = Application.streamingAssetsPath + "/" + name;

		FileInfo file=new FileInfo(filePath);
		// A missing file returns null rather than an empty string, so callers can tell the two
		// apart.
		if (!file.Exists)
		{
			return null;
		}
		
		StreamReader sr=null;
		sr=file.OpenText();
		content=sr.ReadToEnd();
		sr.Close();
		sr.Dispose();

		return content;
	}

	public void WriteStreamingFile(string name,string data,bool overwrite=true)
	{
		string filePath = Application.streamingAssetsPath + "/" + name;
		FileInfo file=new FileInfo(filePath);

		StreamWriter sw;
		
		if(!file.Exists)
		{
			sw=file.CreateText();
		}
		else
		{
			// CreateText truncates an existing file and AppendText adds to its end; either way
			// WriteLine puts a line break after data.
			if(overwrite)
			{
				sw=file.CreateText();
			}
			else
			{
				sw=file.AppendText();
			}
		}
		sw.WriteLine(data);
		sw.Close();
		sw.Dispose();
	}

	public void WriteStreamingFile(string name,byte[] data,bool overwrite=true)
	{
		string filePath = Application.streamingAssetsPath + "/" + name;
		FileInfo file = new FileInfo(filePath);

        try
        {
            FileStream fs;
            if (!file.Exists)
            {
                // Append mode also creates a missing file, so a new file and an appended one both
                // start writing at the end.
                fs = new FileStream(filePath, FileMode.Append);
            }
            else
            {
                if (overwrite)
                {
                    fs = new FileStream(filePath, FileMode.Create);
                }
                else
                {
                    fs = new FileStream(filePath, FileMode.Append);
                }
            }
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(data);
            bw.Flush();
            bw.Close();
            fs.Close();
            fs.Dispose();
        }
        catch (Exception e)
        {
            // Any failure while opening or writing is only logged, so callers get no sign that
            // nothing was written.
            Log.Debug("==============="+e.Message);
        }
	}

    public string ReadFile(string name)
    {
        StreamReader sr = null;
        try
        {
            // Any exception while opening, such as a missing file, returns null. The folder and
            // name are joined with a double slash.
            sr = File.OpenText(_sysPath + "//" + name);
        }
        catch(Exception )
        {
            return null;
        }
        string str = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();
        return str;
    }

    public void WriteFile(string name, string data, bool overwrite = true)
	{
	
	}

	public void WriteFile(string name,byte[] data,bool overwrite=true)
	{
	
	}
}
