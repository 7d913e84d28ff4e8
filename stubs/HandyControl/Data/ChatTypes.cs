// HandyControl 的替身：聊天记录用到的消息类型与角色。
namespace HandyControl.Data
{
    public enum ChatMessageType
    {
        /// <summary>
        /// HandyControl also defines Image, Audio and Custom here.
        /// </summary>
        String,
    }

    public enum ChatRoleType
    {
        Sender,
        Receiver,
    }
}
