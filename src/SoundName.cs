/// <summary>
/// 声音名，每个都是Resources/Sound下的一个文件
/// </summary>
public class SoundName
{
    /// <summary>
    /// SoundManager.GetClip appends each of these to "Sound/" to load the clip.
    /// </summary>
    public const string CLICK = "click";
    public const string CLOCK = "clock";
    public const string WIN = "win";
    public const string FAIL = "fail";
    public const string BG1 = "bg1";
    public const string GAME = "game";
}
