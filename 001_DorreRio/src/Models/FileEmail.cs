/*
 * Maps a row of the SQLite table FileEmail that links an email, doctor, level and file name with a
 * time; the class is internal and declares no primary key.
 */
using SQLite;
using System;

namespace DorreRio.Models
{
    [Table("FileEmail")]
    class FileEmail
    {
        public string EmailAddress { get; set; }
        public string DoctorCode { get; set; }
        public string LevelCode { get; set; }
        public string FileName { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
