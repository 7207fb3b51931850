/*
 * Holds one item row for the booking model's list, with every value as text.
 */
namespace OnlineModel
{
    public class HallBookingSubModel
    {
        public string Item_Details_New { get; set; }
        public string Booking_ID_New { get; set; }
        public string Count_New { get; set; }
        public string Department_New { get; set; }
    }
}
