/*
 * Passes log text to listeners through one static handler, so the Recevied event of every instance
 * shares a single subscriber list.
 */
using System.Security.Cryptography;
using System.Windows.Forms;
using System.IO.Compression;


namespace zenviRio
{
    public class UILog
    {
        public delegate void  MessageHandler(string msg);  
          
        public event MessageHandler Recevied
        {
            add { sMessageHandler += value; }
            remove { sMessageHandler -= value; }
        }

        static MessageHandler sMessageHandler;
        public static void HandleMsg(string msg)
        {
            // With no subscribers the message is dropped without error.
            if (sMessageHandler != null)
            {
                sMessageHandler(msg);
            }
        }

        public UILog()
        {
        }

    }

}
