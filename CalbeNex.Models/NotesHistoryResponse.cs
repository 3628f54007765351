/*
 * Returns one page of note history entries, the flags that decide which history columns show, and
 * the total record count for paging. The list is created on first read.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class NotesHistoryResponse : ResponseBase
    {
        private List<NoteHistory> _MELBETONoteList;

        public bool IsNotesVisible { get; set; } 

        public bool IsNoteTypeVisible { get; set; }

        public bool IsEmailToVisible { get; set; }

        public bool IsCreatedByVisible { get; set; }

        public bool IsCreatedOnVisible { get; set; }

        public bool IsObjectStatusNameVisible { get; set; }

        /// <summary>
        /// Gets or sets the MELBETONotesList.
        /// </summary>
        public List<NoteHistory> MELBETONoteList
        {
            // Lazily creates an empty list, so the getter never returns null, even after null is
            // assigned.
            get { return _MELBETONoteList ??= new List<NoteHistory>(); }
            set { _MELBETONoteList = value; }
        }

        /// <summary>
        /// Total number of matching notes, which can be larger than the number of entries in the
        /// current page.
        /// </summary>
        public int RecordCount { get; set; }
    }
}
