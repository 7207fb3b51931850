/*
 * Three string properties describing one customer entry; unset ones stay null.
 */
namespace OnlineModel
{
	public class QueueModel
	{
		#region Member Variables
		public string CustomerId { get; set; }
		public string Name { get; set; }
		public string Country { get; set; }
		#endregion
    }
}
