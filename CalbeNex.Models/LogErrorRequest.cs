/*
 * Carries an error message and title to log, and a flag saying whether logging worked.
 */
namespace CalbeNex.Models
{
   public class LogErrorRequest
    {

        public string ErrorMessage { get; set; }
        public string Title { get; set; }
    }



    public class LogErrorResponse
    {
       public bool ResultSuccess { get; set; }
    }
 
}
