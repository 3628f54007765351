/*
 * Motor vehicle action request: ActionName and PkID travel with a MotorVehicleInfo that the
 * constructor creates.
 */
namespace CalbeNex.Models
{
    public class MotorVehiclesActionRequest : EnrollmentBase
    {
        public MotorVehicleInfo MotorVehicleInfo { get; set; }

        public MotorVehiclesActionRequest()
        {
            MotorVehicleInfo = new MotorVehicleInfo();
        }
        public string ActionName { get; set; }
        public int PkID { get; set; }
    }
}
