/*
 * Appends timestamped lines to ClientLog.txt in persistent data. funcConsole forwards only errors
 * and exceptions, with their stack traces, to the most recently constructed instance, and a shared
 * lock serialises the appends.
 */
using System;
using System.IO;
using UnityEngine;

// 클라이언트 로그 파일 (persistentDataPath/ClientLog.txt): 직접 쓴 줄과 에러/예외 로그를 남긴다
public class LogManager
{
	static LogManager inst;
	static readonly object lockFile = new object();
	string szPath;

	public LogManager()
	{
		szPath = Application.persistentDataPath + "/ClientLog.txt";
		inst = this;
	}

	public void Write(string szLog)
	{
		lock (lockFile)
			File.AppendAllText(szPath, string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}\n", DateTime.Now, szLog));
	}

	public static void funcConsole(string message, string stackTrace, LogType type)
	{
		if (inst != null && (type == LogType.Error || type == LogType.Exception))
			inst.Write(message + "\n" + stackTrace);
	}
}
