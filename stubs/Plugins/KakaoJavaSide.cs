// Stand-in for the Kakao SDK's Java side (Android), reached through AndroidJavaClass("com.unity3d.player.UnityPlayer")
// .currentActivity: signs in one local user (kept in a file of the player's data folder), lists the device's own Kakao
// friends (a setting of the same folder, see Friends), sends messages locally, and calls the game back on the next frame
// with UnitySendMessage("KakaoManager", callback, arg) as a device does. Register() must run before KakaoManager.Awake.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Frankfort.Threading.Platform;

public static class KakaoJavaSide
{
	public const string PlayerClass = "com.unity3d.player.UnityPlayer";
	public const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
	public const long ClientId = 90000001L;
	public const string SdkVersion = "1.0.2";
	const string Receiver = "KakaoManager";

	public class Friend
	{
		public string userId;
		public string nickname;
		public string imageUrl = "";
		public bool appUser = true;			// plays the game (app friend) or not (a Kakao friend to invite)
	}

	// The signed-in user's Kakao friends: the setting kakao_friends.txt of the player's data folder, one friend a line,
	// ID,NICKNAME[,0]: her Kakao id (a device's own is the id= line of its kakao_account.txt) and nickname; a last field 0
	// for a friend who does not have the game (one to invite). No file: no friends.
	static List<Friend> Friends()
	{
		string file = Path.Combine(Application.persistentDataPath, "kakao_friends.txt");
		if (!File.Exists(file)) return new List<Friend>();
		return File.ReadAllLines(file).Select(l => l.Split(',')).Where(w => w.Length >= 2)
			.Select(w => new Friend { userId = w[0].Trim(), nickname = w[1].Trim(), appUser = w.Length < 3 || w[2].Trim() != "0", imageUrl = pictureUrl }).ToList();
	}
	// The friends' profile picture (the Player points it at the web stand-in).
	public static string pictureUrl = "";
	// Messages and pushes the game sent through Kakao: (receiver id, text).
	public static readonly List<KeyValuePair<string, string>> sentMessages = new List<KeyValuePair<string, string>>();
	public static bool gpsOn = true;

	public static void Register()
	{
		AndroidJavaObject.JavaSide[PlayerClass] = (name, args) =>
		{
			if (name == "currentActivity") return new AndroidJavaObject(ActivityClass);
			throw new Exception("java.lang.NoSuchFieldError: " + name);
		};
		AndroidJavaObject.JavaSide[ActivityClass] = Call;
	}

	// The local user's Kakao id (null until the first sign-in).
	public static string UserId { get { return Account.Load().id; } }

	class Account
	{
		public string deviceId, id, nickname, token;
		public bool signedIn, blocked;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "kakao_account.txt"); } }

		public static Account Load()
		{
			var a = new Account();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int eq = line.IndexOf('=');
					if (eq < 0) continue;
					string v = line.Substring(eq + 1);
					switch (line.Substring(0, eq))
					{
						case "deviceId": a.deviceId = v; break;
						case "id": a.id = v; break;
						case "nickname": a.nickname = v; break;
						case "token": a.token = v; break;
						case "signedIn": a.signedIn = v == "1"; break;
						case "blocked": a.blocked = v == "1"; break;
					}
				}
			if (a.deviceId == null) { a.deviceId = Guid.NewGuid().ToString("N").Substring(0, 16); a.Save(); }
			return a;
		}

		public void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string> { "deviceId=" + deviceId };
			if (id != null) lines.AddRange(new[] { "id=" + id, "nickname=" + nickname, "token=" + token, "signedIn=" + (signedIn ? "1" : "0"), "blocked=" + (blocked ? "1" : "0") });
			File.WriteAllLines(FilePath, lines);
		}
	}

	static object Call(string method, object[] args)
	{
		Account me = Account.Load();
		switch (method)
		{
			case "CallAppStart":
				Send("authentication", me.id != null && me.signedIn ? "success" : "ready");
				break;
			case "CallLogin":
				if (me.id == null)
				{
					me.id = new System.Random().Next(100000000, 999999999).ToString();
					me.nickname = "User" + me.id.Substring(me.id.Length - 4);
				}
				me.signedIn = true;
				me.token = Guid.NewGuid().ToString("N");
				me.Save();
				Send("authentication", "success");
				break;
			case "CallLogout":
				me.signedIn = false;
				me.token = "";
				me.Save();
				Send("authentication", "logout");
				break;
			case "CallUnregister":
				me.id = null;
				me.Save();
				Send("authentication", "unregister");
				break;
			case "CallMyinfo":
				if (me.id == null || !me.signedIn) Send("authentication", "login");
				else Send("MyInfo", string.Join(",", me.id, me.nickname, "", me.blocked ? "1" : "0"));
				break;
			case "CallDeviceID":
				return me.deviceId;
			case "CallTokenCheck":
				Send("TokenCheck", string.Join(",", me.signedIn ? me.token : "", ClientId.ToString(), SdkVersion));
				break;
			case "CallMyBlockMsg":
				Send("MyBlockMsg", me.blocked ? "1" : "0");
				break;
			case "CallAppFriends":
				Send("ClearFriends", "appFriends");
				foreach (Friend f in Friends().Where(f => f.appUser))
					Send("AddAppFriends", string.Join(",", f.userId, Clean(f.nickname), f.imageUrl, "0"));	// messages not blocked
				break;
			case "CallFriends":
				Send("ClearFriends", "Friends");
				foreach (Friend f in Friends().Where(f => !f.appUser))
					Send("AddFriends", string.Join(",", f.userId, Clean(f.nickname), f.imageUrl, "0", "1"));	// not blocked, a device that takes the invitation
				break;
			case "CallSendMessage":
			case "CallSendLinkMessage":
				{
					string to = (string)args[0];
					lock (sentMessages) sentMessages.Add(new KeyValuePair<string, string>(to.TrimStart('-'), (string)args[1]));
					Send("msg_result", to);
				}
				break;
			case "CallSendPush":
				lock (sentMessages) sentMessages.Add(new KeyValuePair<string, string>((string)args[0], (string)args[1]));
				break;
			case "CallPostKakaoStory":
				Send("post_result", File.Exists((string)args[0]) ? "success" : "fail");
				break;
			case "CallCheckGps":
				Send("GpsCheckService", gpsOn ? "true" : "check");
				break;
			case "CallCheckGps2":
				return gpsOn ? 1 : 0;
			case "CallGpsSetting":
				Debug.Log("[device] location settings opened");
				break;
			case "CallMemoryInfo":
				Send("MemCheck", GC.GetTotalMemory(false).ToString());
				break;
			// A native alert with one OK button: the message is shown and OK answers the game.
			case "CallQuitAlter":
				Alert((string)args[0], "ResponseAlterOK", "QUIT");
				break;
			case "CallResponseAlter":
				Alert((string)args[0], "ResponseAlter", (string)args[1]);
				break;
			case "CallResponseAlterOK":
				Alert((string)args[0], "ResponseAlterOK", (string)args[1]);
				break;
			case "ADBrixStartSession":
			case "ADBrixEndSession":
			case "ADBrixBuying":
			case "ADBrixRetention":
			case "ADBrixFirstTimeExperience":
				break;
			default:
				throw new Exception("java.lang.NoSuchMethodError: " + method);
		}
		return null;
	}

	static string Clean(string s) { return (s ?? "").Replace(",", " "); }

	static void Alert(string message, string callback, string response)
	{
		Debug.Log("[alert] " + message);
		Send(callback, response);
	}

	// Delivered on the main thread at the next frame, as the device's UnitySendMessage is.
	static void Send(string method, string arg)
	{
		MainThreadDispatcher.Post(() => AndroidJavaObject.UnitySendMessage(Receiver, method, arg));
	}
}
