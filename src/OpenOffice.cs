/*
 * Merges the source documents into one Writer document and exports it as PDF through the UNO API
 * of an office instance. convert checks its inputs, sets up the process environment with
 * OpenOfficeHelper.init, bootstraps a component context and obtains the Desktop as loader. The
 * first source is loaded as the base document, and each later one is inserted at the end of its
 * text through the same cursor. The last page number of the result is returned. The document is
 * closed, and the office is terminated unless no-exit was requested, in the finally block.
 */
using System;
using uno.util;
using unoidl.com.sun.star.uno;
using uno;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.text;
using unoidl.com.sun.star.util;
using unoidl.com.sun.star.document;
using unoidl.com.sun.star.task;

using System.Text;
using System.Collections.Generic;

namespace OODoc2Pdf
{
    internal class OpenOffice
    {
        public const String ClassName = "OpenOffice";

        /// <summary>
        /// Returns the page count of the merged document, or 1 when the first file loads but is not
        /// a text document. The argument checks and init run outside the try, so their
        /// BaseExceptions reach the caller unwrapped.
        /// </summary>
        public static int convert(String[] sSources, ArgsDictionary argsDic)
        {
            int result = 0;

            if (sSources == null || sSources.Length == 0)
            {
                throw BaseException.createArgumentException("A precondition is not given.", "No sources are defined.",ClassName);
            }

            if (!argsDic.Contains(ArgsHelper.sOutputArg))
            {
                throw BaseException.createArgumentException("A precondition is not given.", "No output is defined.",ClassName);
            }

            string sOutput = (string)argsDic[ArgsHelper.sOutputArg];
            string sSourcePath = argsDic.Contains(ArgsHelper.sSourcePathArg) ? (string)argsDic[ArgsHelper.sSourcePathArg] : Environment.CurrentDirectory;
            // The dictionary holds the no-exit flag, so it is inverted; without that entry the
            // office is terminated.
            bool bExit = argsDic.Contains(ArgsHelper.sNoExitArg) ? !(bool)argsDic[ArgsHelper.sNoExitArg] : true;

            OpenOfficeHelper.init();

            XComponentLoader xLoader = null;
            XComponent xComponent = null;

            //text components
            XTextDocument xDocText = null;
            XDocumentInsertable xDocInsert = null;
            XTextCursor xcursor = null;
            bool bFlagFirstFile = true;

            StringBuilder sb = new StringBuilder();

            try
            {
                //get the remote office component context
                XComponentContext xContext = Bootstrap.bootstrap();
                //get the remote office service manager
                XMultiServiceFactory xMServiceF = (XMultiServiceFactory)xContext.getServiceManager();
                //create an instance of the component loader service
                xLoader = (XComponentLoader)xMServiceF.createInstance("com.sun.star.frame.Desktop");

                foreach (String s in sSources)
                {
                    if (bFlagFirstFile)
                    {
                        bFlagFirstFile = false;

                        sb.Remove(0, sb.Length);
                        sb.Append(sSourcePath).Append("\\").Append(s);                        
                        
                        // load document
                        xComponent = initDocument(xLoader, OpenOfficeHelper.
                            convertPath(sb.ToString()));

                        result = 1;

                        //text
                        xDocText = xComponent as XTextDocument;
                        // A component that is not a text document stops the loop with the result
                        // left at 1; the remaining sources are skipped but the first is still
                        // saved.
                        if (xDocText == null)
                            break;

                        // create a cursor 
                        xcursor = xDocText.getText().createTextCursor();

                        // get an interface that we can use in order to insert files 
                        xDocInsert = (XDocumentInsertable)xcursor;

                    }
                    else
                    {
                        // Moves the cursor to the document end without selecting, so each inserted
                        // file is appended after the previous content.
                        xcursor.gotoEnd(false);
                        sb.Remove(0, sb.Length);
                        sb.Append(sSourcePath).Append("\\").Append(s);                        
                        xDocInsert.insertDocumentFromURL(OpenOfficeHelper.convertPath(sb.ToString()), null);
                    }
                }

                // Jumping the view cursor to the last page and reading its number gives the page
                // count, e.g. 12 for a twelve-page merge.
                if (xDocText != null)
                {
                    // get the XTextViewCursorSupplier interface
                    XTextViewCursorSupplier xCursorSupplier = (XTextViewCursorSupplier)xDocText.getCurrentController();
                    // get the cursor - it's the same we used for inserting 
                    XPageCursor xPageCursor = (XPageCursor)xCursorSupplier.getViewCursor();
                    // jump to the last page 
                    xPageCursor.jumpToLastPage();
                    // get the page number of the last page 
                    result = xPageCursor.getPage();
                }

                // The output path becomes a file URL before it is stored with the
                // writer_pdf_Export filter.
                sOutput = OpenOfficeHelper.convertPath(sOutput);
                saveDocument(xComponent,sOutput);
                
            }
            catch (ErrorCodeIOException ex)
            {
                throw new BaseException("ErrorCodeIOException during the convertion. The output file could not be saved: " + sOutput, ex);
            }
            catch (System.Exception ex)
            {
                throw new BaseException("Exception during the convertion", ex);
            }
            finally
            {
                // Runs on success and failure alike, so the loaded document is released and,
                // unless no-exit was given, the office is shut down.
                if (xComponent != null)
                {
                    ((XCloseable)xComponent).close(true);
                }

                if (xLoader != null)
                {
                    if (bExit)
                    {
                        ((XDesktop)xLoader).terminate();
                    }
                }
            }

            return result;
        }


        private static XComponent initDocument(XComponentLoader xLoader, String sFile)
        {
            // Loads the file into the default frame with no load properties.
            return xLoader.loadComponentFromURL(sFile, "_default", 0, new PropertyValue[] { });            
        }

        /// <summary>
        /// Overload that takes an explicit target frame name instead of _default.
        /// </summary>
        private static XComponent initDocument(XComponentLoader xLoader, String sFile, String sTarget)
        {
            return xLoader.loadComponentFromURL(sFile, sTarget, 0, new PropertyValue[] { });
        }


        private static void saveDocument(XComponent xComponent, String sFileName)
        {            
            PropertyValue[] lPropertyValue = new PropertyValue[1];
            lPropertyValue[0] = new PropertyValue();
            lPropertyValue[0].Name = "FilterName";
            lPropertyValue[0].Value = new Any("writer_pdf_Export");

            ((XStorable)xComponent).storeToURL(sFileName,lPropertyValue );            
        }

        
    } //class OpenOffice

} //OODoc2Pdf
