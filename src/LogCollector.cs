/*
 * Collects every Unity log message of the session in memory. When the app pauses, it writes them
 * to a numbered text file in a Logs folder under the persistent data path, keeping a limited
 * number of such files. After each write the in-memory log restarts with a new session header.
 * BuildLog and CalculateBytes join the stored files with the current session into one ASCII byte
 * array.
 */
using UnityEngine;
using System.Text;
using System;
using System.IO;

// Help in getting logs for production build and recreating error based on logs :)

public class LogCollector : MonoBehaviour
{

	public static LogCollector Instance;

	private string applicationDataPath=string.Empty;
	
	private StringBuilder log;
    private string time;
    private const string DATETIMEFORMAT = "dd-MM-yyyy h:mm";
    private const string SESSIONENDEDON             = "SESSION ENDED ON ";
    private const string SEPPARATOR                 = "==========";
    private const string FOLDERNAME                 = "/Logs/";
	private const string TEXTEXTENSION              =".txt";
	private const string LOGNAME                    ="Log ";
	
	void Awake()
	{
	    Instance = this;

        PrepareStringBuilderForLogging();
		ChoseApplicationDataPath();
		CreateLogFolder();
        StartLoggingCallbacks();
	}
	
	void PrepareStringBuilderForLogging()
	{
        time = DateTime.Now.ToString(DATETIMEFORMAT);
		
		log = new StringBuilder();
        log.Append("==========SESSION STARTED ON " + time + SEPPARATOR + Environment.NewLine);
	}
	
	void ChoseApplicationDataPath()
	{
		applicationDataPath = Application.persistentDataPath;
	}
	
	void CreateLogFolder()
	{
		if(!Directory.Exists(applicationDataPath + FOLDERNAME))
		{
			Directory.CreateDirectory(applicationDataPath + FOLDERNAME);
		}
	}
	
	void StartLoggingCallbacks()
	{
		Application.logMessageReceived += handleLog;
	}

	void OnDestroy()
	{
		Application.logMessageReceived -= handleLog;
	}
	
	/// <summary>
	/// Exception messages get their own line; other types are written as "Type: message" followed
	/// directly by the stack trace.
	/// </summary>
	void handleLog(string logString, string stackTrace, LogType logType)
	{
		
	    if(logType == LogType.Exception)
	    {
	        log.AppendLine(logString);
	    }
	    else
	    {
	        log.AppendFormat("{0}: {1}", logType.ToString(), logString);
	    }
		
		log.AppendLine(stackTrace);
	}
	
	public byte[] CalculateBytes()
	{   
		// Encoding.ASCII replaces any non-ASCII character with '?'.
		byte[] bytes = Encoding.ASCII.GetBytes(BuildLog());
		return bytes;
	}

	public void DeleteLogFolder()
	{
		// The recursive delete removes every stored log, and recreating the folder keeps later
		// GetFiles calls and writes from failing.
		Directory.Delete(applicationDataPath + FOLDERNAME, true);
		CreateLogFolder();
	}

	string BuildLog()
	{
	    // Files are appended in the order Directory.GetFiles returns them, then the current
	    // session.
	    string[] logsPaths = Directory.GetFiles(applicationDataPath + FOLDERNAME, "*.txt");
	    int logsCount = logsPaths.Length;

	    StringBuilder stringBuilder = new StringBuilder();

	    if (logsCount > 0)
	    {
	        for (int i = 0; i < logsCount; i++)
	        {
	            if (i == 0)
	            {
	                stringBuilder.Append(File.ReadAllText(logsPaths[i]));

	            }
	            else
	            {
	                stringBuilder.Append(File.ReadAllText(logsPaths[i]));
	            }
	        }

	        log = InsertSessionEnded(log);
	        stringBuilder.Append(log);
	        return stringBuilder.ToString();
	    }

	    log = InsertSessionEnded(log);
	    return log.ToString();
	}

    StringBuilder InsertSessionEnded(StringBuilder stringBuilder)
    {
        time = DateTime.Now.ToString(DATETIMEFORMAT);
        // Inserting at Length - 1 places the marker before the final character, which after a
        // logged entry is its trailing newline: "...trace\n" becomes "...trace==========SESSION
        // ENDED ON <time>==========\n".
        stringBuilder.Insert(log.Length - 1, ("==========SESSION ENDED ON " + time + SEPPARATOR));
        return stringBuilder;
    }

    private bool doNotCreateLogFirstTime = true;
    void OnApplicationPause(bool pauseStatus)
    {
        // Writes only on pause and only while GeneralSettings.showSplash is true; the first pause
        // callback, whatever its status, only clears the flag.
        if ((pauseStatus == true) && (GeneralSettings.showSplash == true) && (doNotCreateLogFirstTime == false))
        {
            string[] logsPaths = Directory.GetFiles(applicationDataPath + FOLDERNAME, "*.txt");
            // Sorting by parsed number puts the lowest-numbered file at index 0 and the highest at
            // the end, which GetLogNumber and WriteLogText rely on.
            Array.Sort(logsPaths, (a, b) => GetLogNumber(new[] { a }).CompareTo(GetLogNumber(new[] { b })));

            int logNumber = GetLogNumber(logsPaths);

            WriteLogText(logNumber, logsPaths);
        }

        if (doNotCreateLogFirstTime == true)
        {
            doNotCreateLogFirstTime = false;
        }
    }

	static int GetLogNumber(string[] logsPaths)
	{
		int LogsCount 	= logsPaths.Length;
		int currentLogNumber = 0;
		
		if (LogsCount > 0)
		{
			// Example: "Log 04.txt" splits on the space into "Log" and "04.txt", drops the
			// extension and parses as 4; a name without a space and a number makes int.Parse
			// throw.
			currentLogNumber = int.Parse(Path.GetFileName(logsPaths[LogsCount - 1]).Split(' ')[1].Replace((TEXTEXTENSION), string.Empty));
		}
		else
		{
			currentLogNumber = 0;
		}
		
		return currentLogNumber;
	}
	
	void WriteLogText(int logNumber, string[] logsPaths)
	{
		int LogsCount 	=  logsPaths.Length;
		string zeroPut = "0";
		
		// Pads to two digits: logNumber 3 writes "Log 04.txt", logNumber 9 writes "Log 10.txt".
		if(logNumber >= 9)
		{
			zeroPut = string.Empty;
		}
		
		log = InsertSessionEnded(log);

	    // At five or more files, the lowest-numbered file is deleted before the new one is
	    // written.
	    if(LogsCount < 5)
		{
			File.WriteAllText(applicationDataPath + "/Logs/Log " + zeroPut + (logNumber + 1)  +".txt", log.ToString());
		}
		else
		{
			File.Delete(logsPaths[0]);
			File.WriteAllText(applicationDataPath + "/Logs/Log " + zeroPut + (logNumber + 1)  +".txt", log.ToString());
		}

		// Starts a new in-memory session so the next file holds only entries logged after this
		// write.
		PrepareStringBuilderForLogging();
	}

}
