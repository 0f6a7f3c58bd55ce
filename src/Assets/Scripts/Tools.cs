using UnityEngine;

/// <summary>
/// 游戏设置：由菜单场景（场景0）在进入游戏前设置
/// </summary>
public class Tools
{
	/// <summary>
	/// 模式：0 关卡模式，其他为时间模式
	/// </summary>
	public static int mod;
	/// <summary>
	/// 时间模式的尺寸
	/// </summary>
	public static int level;
	public static bool isMusicOn = true;
	public static bool isSoundOn = true;

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// 秒数显示为 分:秒，如 01:05
	/// </summary>
	public static string TimeFormat(float seconds)
	{
		int total = (int)seconds;
		return (total / 60).ToString("00") + ":" + (total % 60).ToString("00");
	}
}
