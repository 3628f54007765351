/*
 * Returns project track codes in a list that starts empty, plus a record count.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class EntryTrackCodeResposne : ResponseBase
    {
        public EntryTrackCodeResposne()
        {
            _projectTrackCodes = new List<ProjectTrackCode>();
        }
        List<ProjectTrackCode> _projectTrackCodes;
        public List<ProjectTrackCode> ProjectTrackCodes
        {
            get
            {
                return _projectTrackCodes;
            }

            set
            {
                _projectTrackCodes = value;
            }
        }
        /// <summary>
        /// Set separately from the list, so it can report a total larger than the number of entries
        /// returned.
        /// </summary>
        public int RecordCount { get; set; }
    }
}
