using System;
using System.Text;
using System.Security.Cryptography;

#if UNITY_EDITOR
using UnityEditor;
#endif

using UnityEngine;

/// <summary>
/// Различные функции
/// </summary>
public class Common {

	// Уникальный идентификатор приложения
	public readonly static string BundleIdentifier;

	// Версия приложения из (.xml) для Android
	public readonly static string BundleVersion;

	// Устройство рутировано или нет
	public readonly static bool isRoot;

	static Common () {

		// Парсинг версии приложения из конфиг-файла (.xml) для Android
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {

				BundleIdentifier = currentActivity.Call<string>("getPackageName");

				using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {
					
					using (AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", BundleIdentifier, 0)) {
						
						// Версия
						BundleVersion = packageInfo.Get<string>("versionName");
					}
				}

				// Корневое представление окна для режима погружения
				using (AndroidJavaObject window = currentActivity.Call<AndroidJavaObject>("getWindow")) {
					decorView = window.Call<AndroidJavaObject>("getDecorView");
				}
			}
		}

		// Root
		string[] suPaths = {	"/sbin/", 					"/system/bin/", 				"/system/xbin/", 		"/data/local/xbin/",
								"/data/local/bin/",			"/system/sd/xbin/", 			"/system/bin/failsafe/",
								"/data/local/" }; 
		isRoot = false;
		foreach (string path in suPaths) {
			if (System.IO.File.Exists(path + "su")) {
				isRoot = true;
				break;
			}
		}
	}

	/// <summary>
	/// Проверка наличия соединения с интернетом
	/// </summary>
	public static bool IsInternetConnection {
		get {
			// Проверка наличия интернета
			switch (Application.internetReachability) {
			case NetworkReachability.ReachableViaCarrierDataNetwork:
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				return true;
			default:
				return false;
			}
		}
	}

	// Immersive mode settings
	const int SYSTEM_UI_FLAG_IMMERSIVE_STICKY 		= 4096;
	const int SYSTEM_UI_FLAG_HIDE_NAVIGATION 		= 2;
	const int SYSTEM_UI_FLAG_FULLSCREEN 			= 4;

	// decor view of the current android window
	private static AndroidJavaObject decorView;
	
	/// <summary>
	/// Enable immersive mode
	/// </summary>
	public static void TurnImmersiveModeOn() {
		if (decorView != null) {
			try {
				decorView.Call("setSystemUiVisibility", SYSTEM_UI_FLAG_HIDE_NAVIGATION | SYSTEM_UI_FLAG_FULLSCREEN | SYSTEM_UI_FLAG_IMMERSIVE_STICKY);
			} catch (AndroidJavaException e) {
				Debug.LogError(e.Message);
			}
		}
	}

	/// <summary>
	/// Создает случайное нормально распределенное (природное) число с данным мат.ожиданием и стандартным отклонением
	/// </summary>
	/// <param name="mu"></param>
	/// <param name="sigma"></param>
	/// <returns></returns>
	public static float GetRandomGausian(double mu,double sigma) {
		return (float)(sigma*Math.Acos(UnityEngine.Random.Range(-1f,1f))/Mathf.PI+mu - sigma/2);
	}

	/// <summary>
	/// Вычислить MD-5 контрольную сумму строки
	/// </summary>
	/// <param name="input">входное значение</param>
	/// <returns>MD5-хэш</returns>
	public static string CalculateMd5Hash(string input) {
		
		UTF8Encoding utf8 = new UTF8Encoding();
		byte[] bInput = utf8.GetBytes(input);
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] bHash = md5.ComputeHash(bInput);
		string sHash = string.Empty;
		for (int i = 0; i < bHash.Length; i++)
			sHash += System.Convert.ToString(bHash[i], 16).PadLeft(2, '0');
		
		return sHash.PadLeft(32, '0');
	}

	public static float Angle(Vector3 delta) {
		return Vector3.Angle(delta, Camera.main.transform.right) * (delta.y < 0 ? -1 : 1);
	}

	/// <summary>
	/// Время в формате MM:SS
	/// </summary>
	/// <param name="secs"></param>
	/// <returns></returns>
	public static string SecondsToTime(float secs) {
		TimeSpan t = TimeSpan.FromSeconds(secs);
		return string.Format("{0:D1}:{1:D2}", t.Minutes, t.Seconds);
	}

}
