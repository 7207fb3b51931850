/*
 * Seeds patient and attender diet menus with a T-CS prefix, then reads them back through the two
 * api/Diet routes, showing the diet database answers through the configured connection.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // The Diet menus read diet through server=10.10.1.72, which the Web.config setting points at this machine.
    public class ConnectionSettingTests
    {
        [Fact]
        public void Diet_menus_come_back_through_the_mapped_server()
        {
            // Vada is seeded for another weekday, so the patient check also shows the route
            // filtering by the weekday of Food_Date, not just by Menu_Type.
            Site.Sql("delete from diet.food_menu_master where Menu_Type like 'T-CS-%'; delete from diet.food_master_attender where Menu_Type like 'T-CS-%';" +
                     "insert into diet.food_menu_master(Food_Name,Menu_Type,Day) values ('Upma','T-CS-Breakfast','Tuesday'),('Pongal','T-CS-Breakfast','Tuesday'),('Vada','T-CS-Breakfast','Monday');" +
                     "insert into diet.food_master_attender(Food_Menu,Menu_Type) values ('Juice','T-CS-Snack'),('Biscuit','T-CS-Snack');");

            // 2026-12-08 is a Tuesday
            var patient = Site.Post("api/Diet/Get_Patient_Food_Master_Details", new { Menu_Type = "T-CS-Breakfast", Food_Date = "2026-12-08" });
            // The names are sorted first, so the route's order does not matter.
            Assert.Equal(new[] { "Pongal", "Upma" }, patient.Select(f => (string)f["Food_Name"]).OrderBy(n => n));

            var attender = Site.Post("api/Diet/Get_Attender_Food_Master_Details", new { Menu_Type = "T-CS-Snack" });
            Assert.Equal(new[] { "Biscuit", "Juice" }, attender.Select(f => (string)f["Food_Name"]).OrderBy(n => n));
            // An unknown menu type yields an empty array, not an error.
            Assert.Empty(Site.Post("api/Diet/Get_Attender_Food_Master_Details", new { Menu_Type = "T-CS-None" }));
        }
    }
}
