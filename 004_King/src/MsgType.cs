/*
 * Names the kinds of message; values run 0 to 7 in declaration order.
 */
namespace King
{
    public enum MsgType
    {
        Connect,
        Login,
        LoginSucceed,
        LoginUerNameFailed,
        LoginPassWordFailed,
        LoginUserExist,
        Mail,
        ServerSendMail
    }
}
