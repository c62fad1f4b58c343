/// <summary>
/// Download state of a voice note.
/// </summary>
public enum ChatRecordState
{
    None,           //未下载
    InProgress,     //下载中
    Success,        //成功
    Error,          //失败
}
