/*
 * Motor vehicle action result with popup and section-completion flags; the constructor creates
 * MotorVehicleInfo so it starts non-null.
 */
namespace CalbeNex.Models
{
    public class MotorVehiclesActionResponse : ResponseBase
    {
        public MotorVehicleInfo MotorVehicleInfo { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
        public bool IsBackGroundInformationSectionsCompleted { get; set; }
        public MotorVehiclesActionResponse()
        {
            MotorVehicleInfo = new MotorVehicleInfo();
        }
    }
}
