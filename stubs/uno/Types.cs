// Stand-in for OpenOffice.org's UNO bridge for .NET: the types of cli_basetypes, cli_uretypes
// and cli_oootypes that OODoc2Pdf calls, with only the members it calls.
using System;

namespace uno
{
    /// <summary>
    /// Gives the program the UNO types it compiles against, each cut to a few members, so that the
    /// in-process Office and TextDocument classes can implement them.
    /// </summary>
    public struct Any
    {
        public object Value;

        public Any(object value)
        {
            Value = value;
        }
    } //struct Any
} //uno

namespace unoidl.com.sun.star.uno
{
    public interface XComponentContext
    {
        object getServiceManager();
    }
} //unoidl.com.sun.star.uno

namespace unoidl.com.sun.star.lang
{
    public interface XMultiServiceFactory
    {
        object createInstance(string aServiceSpecifier);
    }

    /// <summary>
    /// Empty here; the UNO XComponent also declares dispose, addEventListener and
    /// removeEventListener.
    /// </summary>
    public interface XComponent
    {
    }
} //unoidl.com.sun.star.lang

namespace unoidl.com.sun.star.beans
{
    public class PropertyValue
    {
        public string Name;
        public global::uno.Any Value;
    } //class PropertyValue
} //unoidl.com.sun.star.beans

namespace unoidl.com.sun.star.frame
{
    using unoidl.com.sun.star.beans;
    using unoidl.com.sun.star.lang;

    public interface XComponentLoader
    {
        XComponent loadComponentFromURL(string URL, string TargetFrameName, int SearchFlags, PropertyValue[] Arguments);
    }

    public interface XDesktop
    {
        bool terminate();
    }

    public interface XStorable
    {
        void storeToURL(string sLocation, PropertyValue[] aArgs);
    }
} //unoidl.com.sun.star.frame

namespace unoidl.com.sun.star.text
{
    public interface XTextDocument
    {
        XText getText();
        object getCurrentController();
    }

    public interface XText
    {
        XTextCursor createTextCursor();
    }

    public interface XTextCursor
    {
        void gotoEnd(bool bExpand);
    }

    public interface XTextViewCursorSupplier
    {
        object getViewCursor();
    }

    public interface XPageCursor
    {
        bool jumpToLastPage();
        short getPage();
    }
} //unoidl.com.sun.star.text

namespace unoidl.com.sun.star.document
{
    public interface XDocumentInsertable
    {
        void insertDocumentFromURL(string aURL, unoidl.com.sun.star.beans.PropertyValue[] aOptions);
    }
} //unoidl.com.sun.star.document

namespace unoidl.com.sun.star.util
{
    public interface XCloseable
    {
        void close(bool DeliverOwnership);
    }
} //unoidl.com.sun.star.util

namespace unoidl.com.sun.star.task
{
    public class ErrorCodeIOException : Exception
    {
        public ErrorCodeIOException(string message)
            : base(message)
        { }
    } //class ErrorCodeIOException
} //unoidl.com.sun.star.task
