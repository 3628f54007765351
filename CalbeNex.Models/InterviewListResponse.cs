/*
 * Returns a page of Interview rows with RecordCount. The constructor fills Interviews with an
 * empty list through the property. RecordCount is set separately and is not taken from
 * Interviews.Count.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class InterviewListResponse : ResponseBase
    {
        private List<Interview> _interviews;

        public InterviewListResponse()
        {
            this.Interviews = new List<Interview>();
        }

        public List<Interview> Interviews
        {
            get
            {
                return this._interviews;
            }
            set
            {
                this._interviews = value;
            }
        }

        public int RecordCount { get; set; }
    }
}
