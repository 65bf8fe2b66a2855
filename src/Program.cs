/*
 * Entry point that validates the arguments, packs the output, source path and no-exit flag into an
 * ArgsDictionary, and runs the conversion. The exit code is the page count of the produced PDF, -1
 * for invalid arguments, or -2 when conversion fails or yields zero pages.
 */
using System;

namespace OODoc2Pdf
{
    internal class Program
    {
        public enum Errorcode : int { preCheckInvalid = -1, postCheckInvalid = -2 };
        public const string sMessageArgs = "OODoc2Pdf Copyright (C) 2008 Jane Doe <jane.doe@mail.example>\nThis program comes with ABSOLUTELY NO WARRANTY;\nThis is free software, and you are welcome to redistribute it\nunder certain conditions.\n\nusage:\nOODoc2Pdf -source:<file>[|<file>] -output:<file> [-noexit]\nOODoc2Pdf -sourcepath:<path> -output:<file> [-noexit]";

        static int Main(string[] args)
        {
            int nPages = 0;

            //source and output
            string[] sSources = null;
            string sOutput = null;
            string sSourcePath = null;
            bool bNoExit = false;


            if (!ArgsHelper.isValid(args, ref sSources, ref sOutput, ref sSourcePath, ref bNoExit))
            {
                Console.WriteLine(Program.sMessageArgs);
                return (int)Errorcode.preCheckInvalid;
            }

            ArgsDictionary dic = new ArgsDictionary();

            // An empty output or source path is left out of the dictionary; convert then rejects
            // the missing output or uses the current directory.
            if (!String.IsNullOrEmpty(sOutput))
            {
                dic.Add(ArgsHelper.sOutputArg, sOutput);
            }

            if (!String.IsNullOrEmpty(sSourcePath))
            {
                dic.Add(ArgsHelper.sSourcePathArg, sSourcePath);
            }
            
            // The flag is always stored as a bool, because convert casts this entry to bool.
            dic.Add(ArgsHelper.sNoExitArg, bNoExit);


            try
            {
                nPages = OpenOffice.convert(sSources, dic);
            }
            catch (BaseException ex)
            {
                // Conversion errors are printed with their source and message, plus the inner
                // exception, and execution falls through to the zero-page check.
                Console.WriteLine(ex.Source + ":\t" + ex.Message);
                if (ex.InnerException != null)
                {
                    Console.WriteLine(ex.InnerException.Source + ":\t" + ex.InnerException.Message);
                }
            }

            if (nPages == 0)
            {
                nPages = (int)Errorcode.postCheckInvalid;
            }

            return nPages;

        }
    }//class Program
}//OODoc2Pdf
