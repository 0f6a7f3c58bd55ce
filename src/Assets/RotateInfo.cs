/// <summary>
/// 转动指令（Controller 的 rotateHistoryList 接收，尚未使用）
/// </summary>
public class RotateInfo {
}
