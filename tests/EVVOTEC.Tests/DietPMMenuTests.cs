/*
 * Seeds patient breakfast rows and attender snack and lunch rows under a T-PM- menu type, then
 * checks both menu routes. The patient route returns only rows of the given type on the weekday of
 * Food_Date. The attender route returns only rows of the given type. An unknown type returns
 * nothing from either route.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    public class DietPMMenuTests
    {
        [Fact]
        public void Menus_come_back_for_their_menu_type_and_day()
        {
            // The T-PM- rows are deleted before inserting so reruns start from the same rows.
            // Poori sits on Tuesday, so the patient query only passes if the weekday is applied.
            Site.Sql("delete from diet.food_menu_master where Menu_Type like 'T-PM-%'; delete from diet.food_master_attender where Menu_Type like 'T-PM-%';" +
                     "insert into diet.food_menu_master(Food_Name,Menu_Type,Day) values ('Idli','T-PM-Breakfast','Monday'),('Dosa','T-PM-Breakfast','Monday'),('Poori','T-PM-Breakfast','Tuesday');" +
                     "insert into diet.food_master_attender(Food_Menu,Menu_Type) values ('Tea','T-PM-Snack'),('Coffee','T-PM-Snack'),('Rice','T-PM-Lunch');");

            // 2026-12-07 is a Monday: the patient menu is that day's
            var patient = Site.Post("api/DietPM/Get_Patient_Food_Master_Details", new { Menu_Type = "T-PM-Breakfast", Food_Date = "2026-12-07" });
            Assert.Equal(new[] { "Dosa", "Idli" }, patient.Select(f => (string)f["Food_Name"]).OrderBy(n => n));
            Assert.All(patient, f => Assert.Equal("T-PM-Breakfast", (string)f["Menu_Type"]));

            var attender = Site.Post("api/DietPM/Get_Attender_Food_Master_Details", new { Menu_Type = "T-PM-Snack" });
            // The attender table stores the name in Food_Menu, yet the route answers with it as
            // Food_Name.
            Assert.Equal(new[] { "Coffee", "Tea" }, attender.Select(f => (string)f["Food_Name"]).OrderBy(n => n));

            Assert.Empty(Site.Post("api/DietPM/Get_Attender_Food_Master_Details", new { Menu_Type = "T-PM-Unknown" }));
            Assert.Empty(Site.Post("api/DietPM/Get_Patient_Food_Master_Details", new { Menu_Type = "T-PM-Unknown", Food_Date = "2026-12-07" }));
        }
    }
}
