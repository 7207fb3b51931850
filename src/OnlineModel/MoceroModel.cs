/*
 * Holds one item row as nine string properties: category, product type, code, names, manufacturer,
 * status, consignment type and satellite location. Each starts as null, and the class carries no
 * logic.
 */
using System.Security.Cryptography;

namespace OnlineModel
{
    public class MoceroModel
    {
        public string CATEGORY { get; set; }
        public string PRODUCT_TYPE { get; set; }
        public string ITEM_CODE { get; set; }
        public string ITEM_NAME { get; set; }
        public string GENERIC_NAME { get; set; }
        public string MANUFACTURER_NAME { get; set; }
        public string ITEM_STATUS { get; set; }
        public string CONSIGNMENT_TYPE { get; set; }
        public string SATELLITE_LOCATION_NAME { get; set; }
    }
}
