/*
 * Defines serializable message classes that travel as BinaryFormatter bytes, and a Message class
 * that sends or receives one text payload over a TCP connection. Msg.getByteFromMsg serializes a
 * message and getMsgFromByte reverses it through a binder that limits which type names may be
 * resolved. SendbyTcp connects to Ip:Port and writes "[mail]" plus the trimmed text as UTF-16.
 * ReceivebyTcp listens on the given address and Port and returns the decoded text of one
 * connection, including that prefix. Sender and receiver must agree on the port and the UTF-16
 * encoding.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Data.OracleClient;
using System.Data;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
namespace King
{
    /*----------------------------------------------------------------------
     *类名："消息类"
     *描述："消息类，用于封装消息数据，并支持序列化
    ------------------------------------------------------------------------*/

    [Serializable]
    public class Msg
    {
        public MsgType msgtype;
        public String Key;
        public String fromuserName;
        public String messageStr;
        public DateTime sendTime;


        public Msg()
        {}
        public Msg(MsgType type)
        {
            msgtype = type;
        }
        //从二进制反序列化为Msg
        public static Msg getMsgFromByte(Byte[] buffer)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new MsgBinder();
            // A null buffer throws at buffer.Length. A type name the binder rejects makes
            // Deserialize throw SerializationException.
            Msg msg = (Msg)(bf.Deserialize(new MemoryStream(buffer, 0, buffer.Length)));
            return msg;
        }
        //Msg部分序列化为二进制
        public static Byte[] getByteFromMsg(Msg msg)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, msg);
            Byte[] buffer = ms.ToArray();
            return buffer;
        }

        //只允许消息类及其字段类型参与反序列化
        private sealed class MsgBinder : SerializationBinder
        {
            /// <summary>
            /// Binding compares typeName with each type's FullName and ignores assemblyName. Any
            /// name not in this array throws SerializationException.
            /// </summary>
            private static readonly Type[] AllowedTypes = new Type[]
            {
                typeof(Msg), typeof(LoginMsg), typeof(MailMsg), typeof(MsgType), typeof(DateTime), typeof(String)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type allowed in AllowedTypes)
                {
                    if (allowed.FullName == typeName)
                    {
                        return allowed;
                    }
                }
                throw new SerializationException("不允许反序列化的类型：" + typeName);
            }
        }
    }
     /*----------------------------------------------------------------------
     *类名："登录消息类"
     *描述："继承Msg类，用于封装登录数据的类，并支持序列化
    ------------------------------------------------------------------------*/
    [Serializable]
    public class LoginMsg : Msg
    {
        public String username;
        public String password;
        /// <summary>
        /// Msg() runs first and sets nothing, so msgtype is assigned here directly.
        /// </summary>
        public LoginMsg(String username, String password, MsgType type)
        {
            this.username = username;
            this.password = password;
            this.msgtype = type;
        }
        public LoginMsg()
        { }
    }
    
    /*----------------------------------------------------------------------
      *类名："邮件消息类"
      *描述："继承Msg类，用于封装邮件数据的类，并支持序列化
     ------------------------------------------------------------------------*/

    [Serializable]
    public class MailMsg : Msg
    {
        public String title;
        public String content;
        public String fromUserId;
        public string fromUserName;
        //收消息者
        public String toUserId;
        public String toUserName;
        //附件数量
        public int attachmentCount;
        public MailMsg()
        {
        }
    }


    /*----------------------------------------------------------------------
      *类名："发送消息类"
      *描述："用于发送消息的类"
     ------------------------------------------------------------------------*/
    public class Message
    {

        public String Ip = "";   //计算机的IP地址，用于发送数据
        public int Port = 8080;     //通信端口        
        public String Msg = "";     

        public Message(String ip, int port, String msg)
        {
            Ip = ip;
            Port = port;
            this.Msg = msg;
        }
        /// <summary>
        /// This constructor leaves Ip as "". It suits ReceivebyTcp, which takes its address as an
        /// argument, but not SendbyTcp, which connects to Ip.
        /// </summary>
        public Message(int port)
        {
            Port = port;
        }
        //通过tcp发送信息
        public void SendbyTcp()
        {
            // The TcpClient constructor connects at once, so a connection failure throws here,
            // before any stream exists to close.
            TcpClient myClient = new TcpClient(Ip, Port);
            NetworkStream stream = myClient.GetStream();
            // Encoding.Unicode is UTF-16 little-endian with 2 bytes per character, so "[mail]hi"
            // becomes 16 bytes. A null Msg makes Trim throw.
            byte[] buffer = Encoding.Unicode.GetBytes("[mail]"+Msg.Trim());
            try
            {
                stream.Write(buffer, 0, buffer.Length);
                stream.Flush();
            }
            catch (Exception ex)
            {
                // A write failure reaches the caller as an Exception whose message is the original
                // exception's text. The finally block closes the stream and the client in both
                // cases.
                throw new Exception(ex.ToString());

            }
            finally
            {
                stream.Close();
                myClient.Close();
            }

        }
        //通过tcp接收消息
        public String ReceivebyTcp(String ipAddr)
        {
            // An invalid address makes IPAddress.Parse throw FormatException. Start throws
            // SocketException if the port is already bound.
            TcpListener myListener = new TcpListener(IPAddress.Parse(ipAddr), Port);
            myListener.Start();

            // The loop returns on the first accepted client, so only one message is read per call;
            // the listener stops once the client is accepted, so the port is free for the next call.
            while (true)
            {
                TcpClient myClient = myListener.AcceptTcpClient();
                myListener.Stop();
                NetworkStream stream = myClient.GetStream();

                byte[] buffer = new byte[1024];
                // Reads until the sender closes the connection, as SendbyTcp does after writing,
                // and decodes only the bytes received.
                MemoryStream received = new MemoryStream();
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    received.Write(buffer, 0, count);
                // Decoding happens once, after all bytes have arrived, so a 2-byte character split
                // across two reads is still decoded correctly.
                String str = Encoding.Unicode.GetString(received.ToArray());
                stream.Close();
                myClient.Close();
                return str;


            }

        }


    }

}
