/*
 * Declares an empty model class with no fields or methods.
 */
namespace EVVOTEC.Models
{
    public class ListmachineModel
    {
    }
}
