/*
 * Shapes for reading and saving review scores. A question request by ObjPKID returns
 * ReviewScoreQuestions with rates and an average, and a save request sends per-question
 * ReviewScoreDetail answers with a ReviewScore header. A global-supplier pair reads and updates a
 * GlobalSupplier's aggregate scores and profile flags.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ReviewScoreQuestionResponse : ResponseBase
    {
        /// <summary>
        /// Not initialized, so this list is null until assigned, unlike the lazily created lists in
        /// other responses.
        /// </summary>
        public List<ReviewScoreQuestions> ReviewScoreQuestions { get; set; }
        public String QualityRate { get; set; }
        public String DeleveriblesRate { get; set; }
        public string RehireRate { get; set; }
        public bool IsReviewSubmited { get; set; }
        public string AverageScore { get; set; }
        public int ReviewScoreID { get; set; }
        public int ObjectID { get; set; }
    }

    /// <summary>
    /// Review Score Question
    /// </summary>
    public class ReviewScoreQuestions
    {
        public int ReviewScoreQuestionID { get; set; }
        public string ReviewScoreQuestion { get; set; }
        public int ReviewScoreAnswerTypeID { get; set; }
        public int ObjectID { get; set; }
        public string QuestionDescription { get; set; }
        /// <summary>
        /// QuestionOrder is a plain int; nothing here sorts the questions by it.
        /// </summary>
        public int QuestionOrder { get; set; }
        public int ReviewScoreID { get; set; }
        /// <summary>
        /// Scores and averages are strings throughout this file, so these types enforce no numeric
        /// range.
        /// </summary>
        public string ScoreNumeric { get; set; }
        public string AverageScore { get; set; }
    }

    public class ReviewScoreQuestionRequest : RequestBase
    {
        public int ObjPKID { get; set; }
    }

    public class SaveReviewScoreQuestionsRequest : RequestBase
    {
        /// <summary>
        /// ReviewScoreID appears here, in ReviewScore and in each ReviewScoreDetail; nothing here
        /// keeps the copies equal.
        /// </summary>
        public int ReviewScoreID { get; set; }
        public List<ReviewScoreDetail> ReviewScoreDetails { get; set; }
        public ReviewScore ReviewScore { get; set; }
    }

    public class ReviewScoreDetail
    {
        public int ReviewScoreID { get; set; }
        public int ReviewScoreQuestionID { get; set; }
        public string ScoreNumeric { get; set; }
    }

    public class ReviewScore
    {
        public int ReviewScoreID { get; set; }
        public int ReviewScoreEventID { get; set; }
        public string AverageScore { get; set; }
    }

    public class GlobalSupplierReviewScoreRequest : RequestBase
    {
        public int GlobalSupplierID { get; set; }
    }

    public class GlobalSupplierReviewScoreResponse : ResponseBase
    {
        /// <summary>
        /// The same GlobalSupplier type is sent back in UpdateGloblaReviewRequest, so reading and
        /// updating use one shape.
        /// </summary>
        public GlobalSupplier GlobalSupplier { get; set; }
    }

    public class GlobalSupplier
    {
        public int GlobalSupplierID { get; set; }
        public string AverageScore { get; set; }
        public string QualityScore { get; set; }
        public string DeliverableScore { get; set; }
        public string RehireScore { get; set; }
        public int ReviewScoreCount { get; set; }
        public int EngagementCount { get; set; }
        public bool ManagersViewEngagementStarRating { get; set; }
        public bool IsPublicProfile { get; set; }
        public bool IsAvailableForHire { get; set; }
    }

    public class UpdateGloblaReviewRequest : RequestBase
    {
        public GlobalSupplier GlobalSupplier { get; set; }
    }
}
