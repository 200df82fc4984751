/*
 * Pairs a list of records with the name of the file they came from, and stamps the time when the
 * wrapper is created.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public class ImportFile<TObject> where TObject : class
    {
        public ImportFile(string fileName, List<TObject> data)
        {
            FileName = fileName;
            Data = data;
            // Uses local time, not UTC, and can only be set here because the setter is private.
            Date = DateTime.Now;
        }

        public string FileName { get; set; }
        public DateTime Date { get; private set; }
        public List<TObject> Data { get; set; }
    }
}
