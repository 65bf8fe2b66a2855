/*
 * Stores parsed command-line options keyed by their prefixes, matching keys regardless of letter
 * case.
 */
using System;
using System.Collections;


namespace OODoc2Pdf
{
    internal class ArgsDictionary : System.Collections.Hashtable
    {
        public ArgsDictionary()
            : base(StringComparer.OrdinalIgnoreCase)
        {                        
        }
    } //class ArgsDictionary

} //OODoc2Pdf
