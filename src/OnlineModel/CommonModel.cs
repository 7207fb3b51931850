/*
 * Declares an empty model class, without members, in its own namespace.
 */
namespace OnlineModel
{
    public class CommonModel
    {
    }
}
