/*
 * Passes the working directory and first argument to CSVtoXLSXPeon, which writes one worksheet per
 * CSV there; no argument prints usage instead.
 */
using System;
using System.IO;

namespace CombineCSV
{
    public class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0){
                Console.WriteLine("Usage: CombineCSV.exe NAME");
                return;
            }
            CSVtoXLSXPeon peon = new CSVtoXLSXPeon(Directory.GetCurrentDirectory(), args[0]);
            peon.DoTheThings();
        }
    }
}
