namespace CalbeNex.Models
{
    /// <summary>
    /// Project Track Code
    /// </summary>
    public class ProjectTrackCode
    {
        /// <summary>
        /// Gets/sets datas for RecID 
        /// </summary>
        public int RecID { get; set; }

        /// <summary>
        /// Gets/sets datas for TrackCodeID
        /// </summary>
        public int TrackCodeID { get; set; }

        /// <summary>
        /// Gets/sets datas for TrackCode
        /// </summary>
        public string TrackCode { get; set; }

        /// <summary>
        /// Gets/sets datas for TrackCodeName
        /// </summary>
        public string TrackCodeName { get; set; }

        /// <summary>
        /// Gets/sets datas for StartEffectiveDate
        /// </summary>
        public string StartEffectiveDate { get; set; }

        /// <summary>
        /// Gets/sets datas for EndEffectiveDate
        /// </summary>
        public string EndEffectiveDate { get; set; }

        /// <summary>
        /// Gets/sets datas for CustomFields
        /// </summary>
        public CustomFields CustomFields { get; set; }
    }

    /// <summary>
    /// Custom Fields
    /// </summary>
    public class CustomFields
    {
        /// <summary>
        /// Gets/sets datas for UDF01
        /// </summary>
        public string UDF01 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF02
        /// </summary>
        public string UDF02 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF03
        /// </summary>
        public string UDF03 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF04
        /// </summary>
        public string UDF04 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF05 
        /// </summary>
        public string UDF05 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF06 
        /// </summary>
        public string UDF06 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF07 
        /// </summary>
        public string UDF07 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF08 
        /// </summary>
        public string UDF08 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF09 
        /// </summary>
        public string UDF09 { get; set; }

        /// <summary>
        /// Gets/sets datas for UDF10 
        /// </summary>
        public string UDF10 { get; set; }
    }
}
