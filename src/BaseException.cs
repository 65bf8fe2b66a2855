using System;
using System.Text;

namespace OODoc2Pdf
{
    /// <summary>
    /// Class implements a base Exception an inherit from
    /// System.Exception.
    /// </summary>
    internal class BaseException : Exception
    {

        protected BaseException()
        { }

        /// <summary>
        /// Every message is prefixed with the local time, giving "&lt;time&gt; message".
        /// </summary>
        public BaseException(string message)
            : base(DateTime.Now.ToString() + " " + message)
        { }

        public BaseException(string message, Exception innerException)
            : base(DateTime.Now.ToString() + " " + message, innerException)
        { }

        /// <summary>
        /// This function create a new instance of BaseException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innermessage"></param>
        /// <param name="sSource"></param>
        /// <returns></returns>
        public static BaseException createArgumentException(String message,String innermessage,String sSource)
        {
            // The outer and inner messages share one timestamp. The inner ArgumentException
            // carries sSource as its Source, which Program prints before the inner message.
            StringBuilder sb = new StringBuilder();
            String sDateNow = DateTime.Now.ToString();

            sb.Append(sDateNow).Append(" " ).Append(innermessage);
            
            Exception innerException = new ArgumentException(sb.ToString());
            innerException.Source = sSource;

            // The builder is reused, so it is cleared before the outer message is built.
            sb.Remove(0, sb.Length);
            sb.Append(sDateNow).Append(" ").Append(message);            

            return new BaseException(sb.ToString(), innerException);
        }


    } //class BaseException

} //OODoc2Pdf
