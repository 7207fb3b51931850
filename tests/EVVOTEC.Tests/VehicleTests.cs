/*
 * Drives the vehicle booking routes against a live database through the shared Site helper. Each
 * test first wipes its T9 requisitions with CleanRequisitions and, where vehicles or drivers
 * matter, reseeds them with Fleet. It then creates requisitions either directly with Requisition
 * or through the API, and checks both the JSON returned by Site.Post and the rows read back with
 * Site.Query. A requisition moves from Status 0 to 1 when a vehicle is given and to 2 when the
 * trip closes, and the same calls flip vehicle and driver Status between 0 (free) and 1 (busy).
 * Mails are found with Site.Mails by a unique token placed in the request.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Vehicle routes (Controllers/VehicleController.cs): staff vehicle requisitions, the transport desk giving a
    // vehicle and driver, closing a trip and the fleet dashboard; every seeded value starts with T9.
    public class VehicleTests
    {
        // requisitions of this class and of RotaTests share one table; both clean all T9 rows of either kind
        public static void CleanRequisitions()
        {
            // The filter covers both the requester column and the traveller column, so rows seeded
            // here and rows seeded with a T9 traveller both go, and each test's id lists start
            // with no T9 rows.
            Site.Sql("delete from vehicle_booking.vehicle_requisition_details where Requested_By like 'T9%' or TravellerName like 'T9%'");
        }

        /// <summary>
        /// Inserts one requisition without the API and returns its new id as a string. Requested_By
        /// becomes "T9 " + empId, so Requisition(name, "T9-E1", ...) gives "T9 T9-E1", which
        /// CleanRequisitions matches. Leaving vehicle and driverNumber null seeds an open
        /// requisition, and passing them seeds one already given.
        /// </summary>
        static string Requisition(string name, string empId, string date, string status, string vehicle = null, string driverNumber = null)
        {
            // The select of last_insert_id() runs in the same call as the insert so that it reads
            // this row's id.
            return Site.Query("insert into vehicle_booking.vehicle_requisition_details (Requested_Name,Employee_ID,Department,MailID,Vehicle_Type,Requested_Date,Requested_By,Status,Vehicle_Number,Driver_Name,Driver_Number) " +
                "values (@p0,@p1,'T9 Dept','t9@hospital.example','T9 Van',@p2,@p3,@p4,@p5,'T9 Raju',@p6); select last_insert_id()", name, empId, date, "T9 " + empId, status, vehicle, driverNumber).Rows[0][0].ToString();
        }

        /// <summary>
        /// Resets the T9 fleet to a known state: two vans and a car, of which only T9-V2 is busy,
        /// and two drivers, of which only the one on T9-901 is busy. The deletes run first so that
        /// reruns do not duplicate rows.
        /// </summary>
        static void Fleet()
        {
            Site.Sql("delete from vehicle_booking.vehicle_details where Vehicle_No like 'T9%'; delete from vehicle_booking.driver_details where Driver_Name like 'T9%';" +
                     "insert into vehicle_booking.vehicle_details (Vehicle_Type,Vehicle_No,Status) values ('T9 Van','T9-V1','0'),('T9 Van','T9-V2','1'),('T9 Car','T9-C1','0');" +
                     "insert into vehicle_booking.driver_details (Driver_Name,Contact_No,Status) values ('T9 Raju','T9-900','0'),('T9 Somu','T9-901','1');");
        }

        [Fact]
        public void Staff_vehicle_requisition()
        {
            CleanRequisitions();
            // Seeds three users whose Vehicle_Booking values are 1, 2 and 0. The name lookup
            // returns a name for the first two and null for the third.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T9%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,empno,empname,Vehicle_Booking) values ('T9-vb1','T9-E1','T9 Anu','1'),('T9-vb2','T9-E2','T9 Babu','2'),('T9-vb3','T9-E3','T9 Chitra','0')");
            Assert.Equal("T9 Anu", (string)Site.Post("api/Vehicle/Get_User_Name_Vehicle", new { UserName = "T9-E1" })["EmpName"]);
            Assert.Equal("T9 Babu", (string)Site.Post("api/Vehicle/Get_User_Name_Vehicle", new { UserName = "T9-E2" })["EmpName"]);
            Assert.Null((string)Site.Post("api/Vehicle/Get_User_Name_Vehicle", new { UserName = "T9-E3" })["EmpName"]);

            // A fresh Guid in the passenger text lets Site.Mails find this run's mail alone;
            // Single fails if none or several match.
            string guest = "T9 Dr Guest " + Guid.NewGuid().ToString("N");
            var sent = Site.Post("api/Vehicle/Insert_Vehicle_Booking_Details", new { Requested_Name = "T9 Anu", Employee_ID = "T9-E1", Department = "T9 Cardiology", MailID = "t9.anu@hospital.example",
                Vehicle_Type = "Car", Requested_for = "Guest", Passengers_details = guest, Contact_Number = "9000000001", Requested_Date = "2031-02-03", Time_of_Requirement = "08:30",
                Pickup_Point = "Airport", Drop_Point = "Hospital", Total_Duration = "2 hrs", Usage_Type = "Complimentary", Complimentary_Reason = "Visiting faculty", Chargable_Amount = "0", Requested_By = "T9-E1 T9 Anu" });
            Assert.Equal("T9 Anu", (string)sent["Requested_Name"]);
            var row = Site.Query("select * from vehicle_booking.vehicle_requisition_details where Requested_By='T9-E1 T9 Anu'").Rows.Cast<System.Data.DataRow>().Single();
            // Status "0" is the state of a new requisition before the transport desk acts.
            Assert.Equal("T9-E1|T9 Cardiology|Car|Guest|Airport|Hospital|Complimentary|Visiting faculty|0", string.Join("|", new[] { "Employee_ID", "Department", "Vehicle_Type", "Requested_for", "Pickup_Point", "Drop_Point", "Usage_Type", "Complimentary_Reason", "Status" }.Select(c => row[c])));
            // The column reads back at midnight, so the route stores only the date here, not
            // Time_of_Requirement.
            Assert.Equal(new DateTime(2031, 2, 3), row["Requested_Date"]);

            // the transport and security team is told
            string mail = Site.Mails(guest).Single();
            // The intimation goes to a fixed recipient list, not to the requester. The trailing
            // newline ends the match at the header, so any extra recipient fails it.
            Assert.Contains("X-RcptTo: intranet.developer@hospital.example, logisticsn.security@hospital.example, transport.lead@hospital.example, surveillance@hospital.example, security.office@hospital.example\n", mail);
            Assert.Contains("Subject: Vehicle Requisition Details - Intimation", mail);
            // The body is an HTML table of label/value cells, and these checks pin the cell order
            // as well as the values.
            Assert.Contains("<td>Date of Journey:</td><td>2031-02-03</td></tr><tr><td>Time of Req.:</td><td>08:30</td></tr><tr><td>Requested Vehicle Type:</td><td>Car</td>", mail);
            Assert.Contains("<td>Pickup Point:</td><td>Airport</td></tr><tr><td>Drop Point:</td><td>Hospital</td>", mail);
            Assert.Contains("<td>Requested By:</td><td>T9-E1 T9 Anu</td></tr><tr><td>Contact No:</td><td>9000000001</td>", mail);
        }

        [Fact]
        public void Requisition_list_and_detail()
        {
            CleanRequisitions();
            // Two rows belong to one employee (one open, one given with vehicle and driver) and a
            // third belongs to another employee with Status 2.
            string mine = Requisition("T9 Anu", "T9-E1", "2031-02-03 08:30", "0");
            string given = Requisition("T9 Anu", "T9-E1", "2031-02-04 09:00", "1", "T9-V1", "T9-900");
            string other = Requisition("T9 Babu", "T9-E2", "2031-02-05 10:00", "2");

            // AdminPriority "1" returns only the named employee's rows, here in insert order.
            var own = Site.Post("api/Vehicle/Get_Vehicle_Booking_Details", new { AdminPriority = "1", Employee_ID = "T9-E1" }).ToList();
            Assert.Equal(new[] { mine, given }, own.Select(r => (string)r["id"]));
            // Dates come back as dd/MM/yyyy, and Requested_Time adds the time: "2031-02-03 08:30"
            // becomes "03/02/2031 08:30".
            Assert.Equal("03/02/2031", (string)own[0]["Requested_Date"]);
            Assert.Equal("03/02/2031 08:30", (string)own[0]["Requested_Time"]);
            Assert.Equal("1", (string)own[1]["ApprovedStatus"]);
            // AdminPriority "2" returns every employee's rows. Keeping only the three seeded ids
            // still pins their relative order.
            var all = Site.Post("api/Vehicle/Get_Vehicle_Booking_Details", new { AdminPriority = "2" }).Select(r => (string)r["id"]).ToList();
            Assert.Equal(new[] { mine, given, other }, all.Where(id => new[] { mine, given, other }.Contains(id)));
            // AdminPriority "3" gives an empty list even for an employee who has rows.
            Assert.Empty(Site.Post("api/Vehicle/Get_Vehicle_Booking_Details", new { AdminPriority = "3", Employee_ID = "T9-E1" }));

            var detail = Site.Post("api/Vehicle/Get_Particular_Details", new { id = given }).Single();
            Assert.Equal("T9 Anu|T9-V1|T9 Raju|T9-900|1", detail["Requested_Name"] + "|" + detail["Vehicle_Number"] + "|" + detail["Driver_Name"] + "|" + detail["Driver_Number"] + "|" + detail["ApprovedStatus"]);
            // An unknown id gives an empty list rather than an error.
            Assert.Empty(Site.Post("api/Vehicle/Get_Particular_Details", new { id = "0" }));
        }

        [Fact]
        public void Transport_desk_assigns_vehicle_and_driver()
        {
            CleanRequisitions();
            Fleet();
            // Only T9-V1 is offered: T9-V2 is the same type but busy, and T9-C1 is free but of
            // another type.
            Assert.Equal(new[] { "T9-V1" }, Site.Post("api/Vehicle/Get_Vehicle_Details", new { Vehicle_Type = "T9 Van" }).Select(v => (string)v["Vehicle_Number"]));
            // The driver list takes no filter and returns only free drivers. It is cut to T9
            // because other drivers may exist.
            Assert.Equal(new[] { "T9 Raju" }, Site.Post("api/Vehicle/Get_Driver_Name_Details", new { }).Select(d => (string)d["Driver_Name"]).Where(d => d.StartsWith("T9")));
            // The contact lookup also answers for a busy driver.
            Assert.Equal(new[] { "T9-901" }, Site.Post("api/Vehicle/Get_Driver_Contact_Number_Details", new { Driver_Name = "T9 Somu" }).Select(d => (string)d["Driver_Number"]));

            string id = Requisition("T9 Anu", "T9-E1", "2031-02-03 08:30", "0");
            // A second open requisition shows that the update touches only the given id.
            string untouched = Requisition("T9 Babu", "T9-E2", "2031-02-03 09:30", "0");
            string mailId = "t9." + Guid.NewGuid().ToString("N") + "@hospital.example";
            // The request carries the unique MailID that the mail lookup at 106 uses.
            var given = Site.Post("api/Vehicle/Update_Driver_Details", new { id = id, Given_Vehicle_Type = "T9 Van", Vehicle_Number = "T9-V1", Driver_Name = "T9 Raju", Driver_Number = "T9-900", Details_Sent_By = "T9 Desk", MailID = mailId });
            Assert.Equal("T9-V1", (string)given["Vehicle_Number"]);
            var row = Site.Query("select Given_Vehicle_Type,Vehicle_Number,Driver_Name,Driver_Number,Details_Sent_By,Details_Sent_Time,Status from vehicle_booking.vehicle_requisition_details where id=@p0", id).Rows[0];
            Assert.Equal("T9 Van|T9-V1|T9 Raju|T9-900|T9 Desk|1", row["Given_Vehicle_Type"] + "|" + row["Vehicle_Number"] + "|" + row["Driver_Name"] + "|" + row["Driver_Number"] + "|" + row["Details_Sent_By"] + "|" + row["Status"]);
            // The route stamps Details_Sent_Time itself.
            Assert.NotEqual(DBNull.Value, row["Details_Sent_Time"]);
            Assert.Equal("0", Site.Query("select Status from vehicle_booking.vehicle_requisition_details where id=@p0", untouched).Rows[0][0]);
            // the vehicle and the driver given out are no longer offered as free
            Assert.Equal("1", Site.Query("select Status from vehicle_booking.vehicle_details where Vehicle_No='T9-V1'").Rows[0][0]);
            Assert.Equal("1", Site.Query("select Status from vehicle_booking.driver_details where Contact_No='T9-900'").Rows[0][0]);
            // The list is empty because T9-V1 was the only free van.
            Assert.Empty(Site.Post("api/Vehicle/Get_Vehicle_Details", new { Vehicle_Type = "T9 Van" }));
            Assert.DoesNotContain("T9 Raju", Site.Post("api/Vehicle/Get_Driver_Name_Details", new { }).Select(d => (string)d["Driver_Name"]));

            // the requester is told which vehicle and driver come
            string mail = Site.Mails(mailId).Single();
            // The only recipient is the MailID sent in the request.
            Assert.Contains("X-RcptTo: " + mailId + "\n", mail);
            Assert.Contains("Subject: Vehicle Details - Information", mail);
            Assert.Contains("<td>Vehicle Type:</td><td>T9 Van</td></tr><tr><td>Vehicle Number:</td><td>T9-V1</td></tr><tr><td>Driver Name:</td><td>T9 Raju</td></tr><tr><td>Driver Number:</td><td>T9-900</td>", mail);
        }

        [Fact]
        public void Close_a_completed_trip()
        {
            CleanRequisitions();
            Fleet();
            // Seeded as a given trip on the van and driver that Fleet marks busy, so freeing them
            // is visible.
            string id = Requisition("T9 Anu", "T9-E1", "2031-02-03 08:30", "1", "T9-V2", "T9-901");
            // The response is not checked; every effect is read from the tables.
            Site.Post("api/Vehicle/Update_Call_Closed_Details", new { id = id, Call_Closed_By = "T9 Desk", Vehicle_Number = "T9-V2", Driver_Number = "T9-901" });
            var row = Site.Query("select Status,Call_Closed_By,Call_Closed_Time from vehicle_booking.vehicle_requisition_details where id=@p0", id).Rows[0];
            Assert.Equal("2", row["Status"]);
            Assert.Equal("T9 Desk", row["Call_Closed_By"]);
            Assert.NotEqual(DBNull.Value, row["Call_Closed_Time"]);
            // the vehicle and the driver are free again
            Assert.Equal("0", Site.Query("select Status from vehicle_booking.vehicle_details where Vehicle_No='T9-V2'").Rows[0][0]);
            Assert.Equal("0", Site.Query("select Status from vehicle_booking.driver_details where Contact_No='T9-901'").Rows[0][0]);
            // Both vans are offered again, in insert order.
            Assert.Equal(new[] { "T9-V1", "T9-V2" }, Site.Post("api/Vehicle/Get_Vehicle_Details", new { Vehicle_Type = "T9 Van" }).Select(v => (string)v["Vehicle_Number"]));
        }

        [Fact]
        public void Fleet_dashboard()
        {
            CleanRequisitions();
            Fleet();
            // One open trip (Status 1) on T9-V2 with driver T9-901, and one closed trip (Status 2)
            // on T9-C1 with driver T9-900.
            Requisition("T9 Anu", "T9-E1", "2031-02-03 08:30", "1", "T9-V2", "T9-901");
            Requisition("T9 Babu", "T9-E2", "2031-02-01 08:30", "2", "T9-C1", "T9-900");

            // Only the free T9-900 driver appears, with ApprovedStatus 0; the busy driver is left
            // out.
            var drivers = Site.Post("api/Vehicle/Get_Driver_Details_for_Dashboard", new { }).Where(d => ((string)d["Driver_Name"]).StartsWith("T9")).ToList();
            Assert.Equal(new[] { "T9 Raju T9-900 0" }, drivers.Select(d => d["Driver_Name"] + " " + d["Driver_Number"] + " " + d["ApprovedStatus"]));

            var vehicles = Site.Post("api/Vehicle/Get_Vehicle_Details_for_Dashboard", new { }).Where(v => ((string)v["Vehicle_No"]).StartsWith("T9")).ToList();
            // All three vehicles appear in insert order, and ApprovedStatus matches each fleet
            // Status. Only T9-V2, whose trip is open, carries a driver. The closed trip on T9-C1
            // adds none, so its empty driver name leaves a trailing space.
            Assert.Equal(new[] { "T9 Van T9-V1 0 ", "T9 Van T9-V2 1 T9 Raju", "T9 Car T9-C1 0 " }, vehicles.Select(v => v["Vehicle_Type"] + " " + v["Vehicle_No"] + " " + v["ApprovedStatus"] + " " + v["Driver_Name"]));
            // The driver number comes from the open trip on T9-V2.
            Assert.Equal("T9-901", (string)vehicles[1]["Driver_Number"]);
        }
    }
}
