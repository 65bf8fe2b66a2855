/*
 * Parses the command line into source file names, an output path, a source directory and a no-exit
 * flag, writing them back through ref parameters. isValid rejects an empty argument array.
 * initArgs then finds each option by its case-insensitive prefix with Array.Find, so only the
 * first matching argument of each kind counts. Sources come from the pipe-separated -source list
 * when it is present, and otherwise from the files in the -sourcepath directory. If neither yields
 * names, validation fails.
 */
using System;
using System.IO;


namespace OODoc2Pdf
{
    internal class ArgsHelper
    {

        public const char cArgDelimiter = ':';
        public const char cCharsDelimiter = '|';

        public const String sSourceArg = "-source:";
        public const String sOutputArg = "-output:";
        public const String sSourcePathArg = "-sourcepath:";
        public const String sNoExitArg = "-noexit";

        /// <summary>
        /// Returns false when there are no arguments or no source list can be built; output, source
        /// path and flag may already be set when it fails.
        /// </summary>
        public static bool isValid(string[] args, ref string[] sSources, ref String sOutput, ref String sSourcePath, ref bool bNoExit)
        {
            if (args.GetLength(0) == 0)
            {
                return false;
            }

            if (!initArgs(args, ref sSources, ref sOutput, ref sSourcePath, ref bNoExit))
            {
                return false;
            }

            return true;
        }

        private static bool initArgs(String[] args, ref string[] sSources, ref String sOutput, ref String sSourcePath, ref bool bNoExit)
        {
            //source output sourcepath noexit
            String sQuellDateien = Array.Find(args, FindSourceArg);
            initArg(Array.Find(args, FindOutputArg), ref sOutput);
            initArg(Array.Find(args, FindSourcePathArg), ref sSourcePath);
            // Any argument starting with -noexit sets the flag; text after the prefix is ignored.
            bNoExit = !String.IsNullOrEmpty(Array.Find(args, FindNoExitArg));

            //source
            if (!initSourceArg(sQuellDateien, ref sSources) && !initSourcePathArg(sSourcePath, ref sSources))
            {
                return false;
            }

            return true;
        }


        private static void initArg(String s, ref String sOutput)
        {
            if (String.IsNullOrEmpty(s))
            {
                return;
            }

            // Keeps everything after the first colon, so -sourcepath:C:\docs yields C:\docs with
            // its drive colon intact.
            sOutput = s.Substring(s.IndexOf(cArgDelimiter) + 1);
        }

        private static bool initSourceArg(String s, ref string[] sSources)
        {
            if (String.IsNullOrEmpty(s))
            {
                return false;
            }

            String sTempSource = s.Substring(s.IndexOf(cArgDelimiter) + 1);

            sSources = sTempSource.Split(cCharsDelimiter);

            return (sSources.Length != 0);
        }

        private static bool initSourcePathArg(String sSourcePath, ref string[] sSources)
        {
            if (String.IsNullOrEmpty(sSourcePath) || !Directory.Exists(sSourcePath))
            {
                return false;
            }

            // Only file names are kept, because convert prefixes the source path itself. Ordinal
            // sorting fixes the merge order, e.g. B.odt before a.odt.
            sSources = Array.ConvertAll(Directory.GetFiles(sSourcePath), Path.GetFileName);
            Array.Sort(sSources, StringComparer.Ordinal);

            return true;
        }


        private static bool FindSourceArg(String s)
        {
            return s.StartsWith(sSourceArg, true, null);
        }

        private static bool FindOutputArg(String s)
        {
            return s.StartsWith(sOutputArg, true, null);
        }

        private static bool FindSourcePathArg(String s)
        {
            return s.StartsWith(sSourcePathArg, true, null);
        }

        private static bool FindNoExitArg(String s)
        {
            return s.StartsWith(sNoExitArg, true, null);
        }

    }//class ArgsHelper
}//OODoc2Pdf
