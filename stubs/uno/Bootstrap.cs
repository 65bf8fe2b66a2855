// Stand-in for OpenOffice.org's UNO bridge for .NET (cli_cppuhelper's Bootstrap): the "office"
// runs in this process; its service manager gives the desktop, which loads text documents.
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.uno;

namespace uno.util
{
    public class Bootstrap
    {
        private static Office runningOffice;

        /// <summary>
        /// Hands back the running office's component context and starts one when none runs.
        /// </summary>
        public static XComponentContext bootstrap()
        {
            if (runningOffice == null)
            {
                runningOffice = new Office();
            }

            return runningOffice;
        }

        private class Office : XComponentContext, XMultiServiceFactory, XComponentLoader, XDesktop
        {
            public object getServiceManager()
            {
                return this;
            }

            public object createInstance(string aServiceSpecifier)
            {
                // Only the desktop is known; other names give null, where the real service manager
                // creates them.
                return aServiceSpecifier == "com.sun.star.frame.Desktop" ? this : null;
            }

            public XComponent loadComponentFromURL(string URL, string TargetFrameName, int SearchFlags, PropertyValue[] Arguments)
            {
                return new TextDocument(URL);
            }

            public bool terminate()
            {
                if (runningOffice == this)
                {
                    runningOffice = null;
                }

                return true;
            }
        } //class Office

    } //class Bootstrap
} //uno.util
