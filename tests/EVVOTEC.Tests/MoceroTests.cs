/*
 * Seeds two item-master rows straight into the database, reads them back through the route, and
 * checks that each column reaches its renamed JSON field. The rows are deleted by code prefix
 * first, so the test can run again on the same database without duplicates.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Mocero: the pharmacy item master for Mocero. Every seeded item code starts with T12-.
    public class MoceroTests
    {
        [Fact]
        public void Mocero_pharmacy_item_master_list()
        {
            Site.Sql("delete from revenue_details.item_master where `ITEM CODE` like 'T12-%';" +
                     "insert into revenue_details.item_master values ('Drug','Tablet','T12-I1','Dolo 650','Paracetamol','Micro Labs','Active','Own','Main Store'),('Consumable','Syringe','T12-I2','Syringe 5ml','','BD','Inactive','Consignment','OT Store')");
            // Other rows in the shared table are filtered out by prefix, and ordering by code puts
            // T12-I1 at index 0 and T12-I2 at index 1.
            var items = Site.Post("api/Mocero/Get_Item_Master_for_Mocero", new { }).Where(i => ((string)i["ITEM_CODE"]).StartsWith("T12-")).OrderBy(i => (string)i["ITEM_CODE"]).ToList();
            Assert.Equal(2, items.Count);
            Assert.Equal(new[] { "Drug", "Tablet", "Dolo 650", "Paracetamol", "Micro Labs", "Active", "Own", "Main Store" },
                new[] { "CATEGORY", "PRODUCT_TYPE", "ITEM_NAME", "GENERIC_NAME", "MANUFACTURER_NAME", "ITEM_STATUS", "CONSIGNMENT_TYPE", "SATELLITE_LOCATION_NAME" }.Select(f => (string)items[0][f]));
            Assert.Equal("Consignment|OT Store", items[1]["CONSIGNMENT_TYPE"] + "|" + items[1]["SATELLITE_LOCATION_NAME"]);
        }
    }
}
