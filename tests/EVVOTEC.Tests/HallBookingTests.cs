/*
 * Exercises the hall booking API end to end against a live database. Each test deletes its own T9
 * rows, seeds tables directly with SQL, calls routes through Site.Post or Site.Get, and then
 * checks both the JSON replies and the rows the server wrote. Booking inserts one booking row with
 * fixed event fields and returns its new id. CleanBookings clears booking and requirement rows on
 * both sites, and Login posts credentials to a chosen login route. Tests that add bookings call
 * CleanBookings first, because availability checks and hall listings would otherwise also see T9
 * rows left behind by earlier runs.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/HallBooking hall booking screens (main site and PELMELIX): logins, halls, availability, bookings, general
    // requirements, admin status, the mail to the team and the other apps' logins; every seeded value starts with T9 (bookings lie in 2031-2033).
    public class HallBookingTests
    {
        /// <summary>
        /// Shared head of an insert into the user table. Callers append value tuples whose twelve
        /// entries follow this column order, so a column added here needs a matching entry in every
        /// tuple.
        /// </summary>
        const string Users = "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,domain_name,Hall_Booking,HallBooking_Priority,hall_booking_PELMELIX,HallBooking_Priority_PELMELIX,Training_Returns,Payable_Report_Intimation) values ";
        /// <summary>
        /// Column list and values keyword for both booking tables. Booking prefixes the schema and
        /// table name, so one list serves hall_booking_details and hall_booking_details_pelmelix.
        /// </summary>
        const string Bookings = "(HallName,EventName,Type_of_Event,From_Date,To_Date,Booking_Department,BookedBy,General_Requirements,isApproved,IsImportant) values ";

        /// <summary>
        /// Seeds one booking directly, bypassing the insert route, and returns the new row id as
        /// text. approved takes the isApproved codes these tests rely on: '0' as the insert route
        /// leaves it, '1' approved, '-1' cancelled. requirements goes to General_Requirements and
        /// defaults to '0'. Every row is booked by 'T9 Clerk', so CleanBookings removes it.
        /// </summary>
        static string Booking(string table, string hall, string from, string to, string approved, string requirements = "0")
        {
            // @p0 to @p4 bind in order to hall, from, to, requirements and approved. The id is
            // selected in the same batch because last_insert_id is tied to the connection that did
            // the insert.
            return Site.Query("insert into hall_booking." + table + Bookings + "(@p0,'T9 Event','T9 Meeting',@p1,@p2,'T9 Dept','T9 Clerk',@p3,@p4,'0'); select last_insert_id()",
                hall, from, to, requirements, approved).Rows[0][0].ToString();
        }

        /// <summary>
        /// Booking rows on both sites are matched by BookedBy and requirement rows by Department,
        /// which is how the seeds in this class mark them as T9 data.
        /// </summary>
        static void CleanBookings()
        {
            Site.Sql("delete from hall_booking.hall_booking_details where BookedBy like 'T9%'; delete from hall_booking.hall_booking_details_pelmelix where BookedBy like 'T9%';" +
                     "delete from hall_booking.general_requirements_details where Department like 'T9%'; delete from hall_booking.general_requirements_details_pelmelix where Department like 'T9%';");
        }

        /// <summary>
        /// Posts the credentials to api/HallBooking/&lt;route&gt;. It is reused for the hall
        /// booking logins and for the training-returns and payable-report logins, whose replies
        /// share ReturnStatus, ReturnMessage, EmpName and AdminPriority.
        /// </summary>
        static JToken Login(string route, string user, string password)
        {
            return Site.Post("api/HallBooking/" + route, new { UserName = user, Password = password });
        }

        [Fact]
        public void Hall_booking_login_and_password_change()
        {
            // HB1 has the main-site right with priority 2 and the PELMELIX right with priority 1.
            // HB2 is blocked. HB3 lacks the main-site right but has the PELMELIX right with
            // priority 2. The delete first lets the seed run again.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T9-HB%';" + Users +
                     "('T9-HB1','pw1','T9 Anu','IT','0',null,'1','2','1','1',null,null),('T9-HB2','pw2','T9 Babu','HR','1',null,'1','1','1','1',null,null)," +
                     "('T9-HB3','pw3','T9 Chitra','Admin','0',null,'0',null,'1','2',null,null)");
            var main = Login("LoginCheck", "T9-HB1", "pw1");
            Assert.Equal(1, (int)main["ReturnStatus"]);
            Assert.Equal("T9 Anu", (string)main["EmpName"]);
            Assert.Equal("IT", (string)main["Department"]);
            // AdminPriority comes from HallBooking_Priority on the main route, here '2' for HB1.
            Assert.Equal("2", (string)main["AdminPriority"]);
            // The PELMELIX route reads HallBooking_Priority_PELMELIX instead, so the same user
            // answers '1'.
            Assert.Equal("1", (string)Login("LoginCheck_PELMELIX", "T9-HB1", "pw1")["AdminPriority"]);
            // HB3 passes the PELMELIX login even without the main-site right, which the loop below
            // shows the main route refuses.
            Assert.Equal("2", (string)Login("LoginCheck_PELMELIX", "T9-HB3", "pw3")["AdminPriority"]);

            // wrong password, blocked user, no Hall_Booking right
            foreach (var bad in new[] { Login("LoginCheck", "T9-HB1", "nope"), Login("LoginCheck", "T9-HB2", "pw2"), Login("LoginCheck", "T9-HB3", "pw3"), Login("LoginCheck_PELMELIX", "T9-HB2", "pw2") })
            {
                // Every refusal carries the same status and message, so the reply does not reveal
                // which check failed.
                Assert.Equal(0, (int)bad["ReturnStatus"]);
                Assert.Equal("Invalid Login", (string)bad["ReturnMessage"]);
            }

            // The change takes no old password. The lines below check that the new password works
            // and the old one stops working.
            var changed = Site.Post("api/HallBooking/ChangePasswordDetails", new { UserName = "T9-HB1", NewPassword = "new1" });
            Assert.Equal(1, (int)changed["ReturnStatus"]);
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            Assert.Equal(1, (int)Login("LoginCheck", "T9-HB1", "new1")["ReturnStatus"]);
            Assert.Equal(0, (int)Login("LoginCheck", "T9-HB1", "pw1")["ReturnStatus"]);
            // the change is only for users with the Hall_Booking right
            Site.Post("api/HallBooking/ChangePasswordDetails", new { UserName = "T9-HB3", NewPassword = "new3" });
            // Read straight from the table, because HB3 cannot log in through the main route to
            // prove the password stayed.
            Assert.Equal("pw3", Site.Query("select Password from helpdesk_it.userdetails_complaint where Username='T9-HB3'").Rows[0][0]);
        }

        [Fact]
        public void Event_types_and_hall_names()
        {
            // The assertions compare whole sequences, so the routes must return the T9 rows in
            // this order; alphabetical and insertion order agree here. Rows not starting with T9
            // are filtered out below.
            Site.Sql("delete from hall_booking.type_of_event_details where Event_Type like 'T9%'; delete from hall_booking.hall_details where Name_of_Hall like 'T9%'; delete from hall_booking.hall_details_pelmelix where Name_of_Hall like 'T9%';" +
                     "insert into hall_booking.type_of_event_details (Event_Type) values ('T9 Seminar'),('T9 Workshop');" +
                     "insert into hall_booking.hall_details (Name_of_Hall) values ('T9 Hall A'),('T9 Hall B'); insert into hall_booking.hall_details_pelmelix (Name_of_Hall) values ('T9 Room P');");
            var types = Site.Post("api/HallBooking/Get_Event_Type", new { }).Where(t => ((string)t["Event_Type"]).StartsWith("T9")).ToList();
            Assert.Equal(new[] { "T9 Seminar", "T9 Workshop" }, types.Select(t => (string)t["Event_Type"]));
            // The id is compared as text with the one the database assigned, so the route must
            // pass the table id through unchanged.
            Assert.Equal(Site.Query("select id from hall_booking.type_of_event_details where Event_Type='T9 Workshop'").Rows[0][0].ToString(), (string)types[1]["id"]);

            // Hall names come back under HallName although the column is Name_of_Hall.
            var halls = Site.Post("api/HallBooking/Get_Hall_Name", new { }).Select(h => (string)h["HallName"]).Where(h => h.StartsWith("T9"));
            Assert.Equal(new[] { "T9 Hall A", "T9 Hall B" }, halls);
            // The PELMELIX route reads its own hall table, so it must not list the main-site T9
            // halls.
            var pelmelix = Site.Post("api/HallBooking/Get_Hall_Name_PELMELIX", new { }).Select(h => (string)h["HallName"]).Where(h => h.StartsWith("T9"));
            Assert.Equal(new[] { "T9 Room P" }, pelmelix);
        }

        [Fact]
        public void Check_availability_and_book_a_hall()
        {
            CleanBookings();
            // The insert route takes dates and times separately and writes one row per calendar
            // day. Here 1 to 3 March gives three rows, each running from FromTime to ToTime on its
            // own day.
            var booked = Site.Post("api/HallBooking/Inser_Hall_Booking_Details", new { HallName = "Hall 1", EventName = "T9 CME", Type_of_Event = "T9 Seminar", From_Date = "2031-03-01", To_Date = "2031-03-03",
                FromTime = "09:00", ToTime = "11:30", Booking_Department = "T9 Cardio", Booking_Person_ContactNo = "900", Booking_Person_MailID = "t9@hospital.example", ParticipationCount = "40",
                Booking_Source = "Intranet", Sponcer = "T9 Pharma", Remarks = "T9 projector", BookedBy = "T9 Clerk" });
            Assert.Equal(1, (int)booked["ReturnStatus"]);
            var days = Site.Query("select From_Date,To_Date,EventName,Sponcer,isApproved,IsImportant,General_Requirements from hall_booking.hall_booking_details where BookedBy='T9 Clerk' order by From_Date");
            // Each row's From_Date is its day combined with 09:00.
            Assert.Equal(new[] { new DateTime(2031, 3, 1, 9, 0, 0), new DateTime(2031, 3, 2, 9, 0, 0), new DateTime(2031, 3, 3, 9, 0, 0) }, days.Rows.Cast<System.Data.DataRow>().Select(r => (DateTime)r["From_Date"]));
            // The middle row ends on 2 March at 11:30, not on 3 March, so every row covers only
            // that day's window.
            Assert.Equal(new DateTime(2031, 3, 2, 11, 30, 0), days.Rows[1]["To_Date"]);
            Assert.Equal("T9 Pharma", days.Rows[0]["Sponcer"]);
            // New bookings start with isApproved '0', which the admin routes change later.
            Assert.Equal("0", days.Rows[2]["isApproved"]);

            // CheckHallExists answers ReturnStatus 1 when the requested hall, or a combination
            // sharing a room with it, has an overlapping booking that is not cancelled.
            Func<string, string, string, JToken> check = (hall, from, to) => Site.Post("api/HallBooking/CheckHallExists", new { HallName = hall, From_Date = from, To_Date = to });
            // 'Hall 1 & 2' includes Hall 1, so 10:00-12:00 on 2 March overlaps the 09:00-11:30 row
            // even though that row is still pending. RecordCount reports the one clashing row.
            var clash = check("Hall 1 & 2", "2031-03-02 10:00", "2031-03-02 12:00");
            Assert.Equal(1, (int)clash["ReturnStatus"]);
            Assert.Equal(1, (int)clash["RecordCount"]);
            // 'Both Halls & Atrium' also covers Hall 1, and 08:00-18:00 on 3 March contains the
            // 09:00-11:30 row.
            Assert.Equal(1, (int)check("Both Halls & Atrium", "2031-03-03 08:00", "2031-03-03 18:00")["ReturnStatus"]);
            // 12:00-13:00 starts after the 11:30 end, so there is no overlap.
            Assert.Equal(0, (int)check("Hall 1", "2031-03-02 12:00", "2031-03-02 13:00")["ReturnStatus"]);
            // Hall 2 shares no room with Hall 1, so the same window is free.
            Assert.Equal(0, (int)check("Hall 2", "2031-03-02 10:00", "2031-03-02 12:00")["ReturnStatus"]);
            // An unknown hall name matches nothing and reports zero rows.
            var unknown = check("T9 Nowhere", "2031-03-02 10:00", "2031-03-02 12:00");
            Assert.Equal(0, (int)unknown["ReturnStatus"]);
            Assert.Equal(0, (int)unknown["RecordCount"]);
            // a cancelled booking no longer holds the hall
            Booking("hall_booking_details", "Atrium", "2031-03-05 09:00", "2031-03-05 17:00", "-1");
            // On 5 March only the cancelled (-1) Atrium booking exists, so the combination
            // containing the Atrium is free.
            Assert.Equal(0, (int)check("Hall1 & Atrium", "2031-03-05 10:00", "2031-03-05 11:00")["ReturnStatus"]);
            Booking("hall_booking_details", "Atrium", "2031-03-05 09:00", "2031-03-05 17:00", "1");
            // An approved booking of the Atrium alone now blocks every combination that contains
            // it.
            Assert.Equal(1, (int)check("Hall1 & Atrium", "2031-03-05 10:00", "2031-03-05 11:00")["ReturnStatus"]);
            // the two hall-with-Atrium combinations share the Atrium, so each holds the other
            Booking("hall_booking_details", "Hall2 & Atrium", "2031-03-07 09:00", "2031-03-07 17:00", "1");
            Assert.Equal(1, (int)check("Hall1 & Atrium", "2031-03-07 10:00", "2031-03-07 11:00")["ReturnStatus"]);
            Booking("hall_booking_details", "Hall1 & Atrium", "2031-03-08 09:00", "2031-03-08 17:00", "1");
            Assert.Equal(1, (int)check("Hall2 & Atrium", "2031-03-08 10:00", "2031-03-08 11:00")["ReturnStatus"]);

            // The PELMELIX insert route also splits bookings by day. 1 to 2 April gives the two
            // rows counted below, both still pending.
            Assert.Equal(1, (int)Site.Post("api/HallBooking/Inser_Hall_Booking_Details_PELMELIX", new { HallName = "Tumor Board Room", EventName = "T9 Board", From_Date = "2031-04-01", To_Date = "2031-04-02", FromTime = "14:00", ToTime = "15:00", BookedBy = "T9 Clerk" })["ReturnStatus"]);
            Assert.Equal(2, Site.Query("select * from hall_booking.hall_booking_details_pelmelix where BookedBy='T9 Clerk' and HallName='Tumor Board Room' and isApproved='0'").Rows.Count);
            // 14:30-16:00 on 2 April overlaps that day's 14:00-15:00 row.
            var pel = Site.Post("api/HallBooking/CheckHallExists_PELMELIX", new { HallName = "Tumor Board Room", From_Date = "2031-04-02 14:30", To_Date = "2031-04-02 16:00" });
            Assert.Equal(1, (int)pel["ReturnStatus"]);
            // A different PELMELIX room is free in the same window.
            Assert.Equal(0, (int)Site.Post("api/HallBooking/CheckHallExists_PELMELIX", new { HallName = "ICU2", From_Date = "2031-04-02 14:30", To_Date = "2031-04-02 16:00" })["ReturnStatus"]);
        }

        [Fact]
        public void List_bookings_for_a_hall_admin_id_and_calendar()
        {
            CleanBookings();
            // first is approved and flagged as having requirements, second is pending, the 12 May
            // row is cancelled, and the Hall B row falls in June.
            string first = Booking("hall_booking_details", "T9 Hall A", "2032-05-10 09:00", "2032-05-10 10:30", "1", "1");
            string second = Booking("hall_booking_details", "T9 Hall A", "2032-05-11 14:00", "2032-05-11 16:00", "0");
            Booking("hall_booking_details", "T9 Hall A", "2032-05-12 09:00", "2032-05-12 10:00", "-1");
            Booking("hall_booking_details", "T9 Hall B", "2032-06-01 09:00", "2032-06-01 10:00", "0");
            Site.Sql("insert into hall_booking.general_requirements_details (Booking_ID,Department,Details,Qty) values (@p0,'T9 IT','Projector','1'),(@p0,'T9 FnB','Tea','40')", first);

            // The cancelled row is left out, and the later booking comes first, so second precedes
            // first.
            var hall = Site.Post("api/HallBooking/Get_Hall_Booking_Details", new { HallName = "T9 Hall A" }).ToList();
            Assert.Equal(new[] { second, first }, hall.Select(b => (string)b["id"]));
            // Dates come back as day/month/year with 24-hour time, so 11 May 2032 14:00 reads
            // '11/05/2032 14:00'.
            Assert.Equal("11/05/2032 14:00", (string)hall[0]["From_Date"]);
            Assert.Equal("11/05/2032 16:00", (string)hall[0]["To_Date"]);
            Assert.Equal("1", (string)hall[1]["IsApproved"]);
            Assert.Equal("T9 Event", (string)hall[1]["EventName"]);

            // The Hall B row shows that pending rows are listed, even on the To_Date day itself,
            // so the single Hall A row must be second. first (10 May) falls outside the range, and
            // the cancelled 12 May row is left out.
            var admin = Site.Post("api/HallBooking/Get_Hall_Booking_Details_for_Admin", new { From_Date = "2032-05-11", To_Date = "2032-06-01" });
            Assert.Equal(new[] { "T9 Hall A", "T9 Hall B" }, admin.Select(b => (string)b["HallName"]).OrderBy(h => h));

            // The lookup by id uses the same date format and returns the General_Requirements flag
            // seeded on first.
            var byId = Site.Post("api/HallBooking/Get_Hall_Booking_Details_By_ID", new { id = first }).Single();
            Assert.Equal("10/05/2032 09:00", (string)byId["From_Date"]);
            Assert.Equal("1", (string)byId["General_Requirements"]);

            // The calendar view leaves out the cancelled booking, which gives two events.
            var calendar = Site.Post("api/HallBooking/Get_Hall_Booking_Details_for_Calendar_View", new { HallName = "T9 Hall A" }).ToList();
            Assert.Equal(2, calendar.Count);
            var withItems = calendar.Single(c => (string)c["id"] == first);
            Assert.Equal("T9 Event", (string)withItems["title"]);
            // Calendar start and end use year-month-day with 24-hour time, unlike the list routes.
            Assert.Equal("2032-05-10 09:00", (string)withItems["start"]);
            Assert.Equal("2032-05-10 10:30", (string)withItems["end"]);
            Assert.False((bool)withItems["allDay"]);
            // Items are the general_requirements_details rows with this Booking_ID, in the order
            // seeded, under Item_Details_New and Count_New.
            Assert.Equal(new[] { "Projector:1", "Tea:40" }, withItems["HallBookingItemList"].Select(i => (string)i["Item_Details_New"] + ":" + (string)i["Count_New"]));
            // A booking with no requirement rows still has the HallBookingItemList field, holding
            // an empty list.
            Assert.Empty(calendar.Single(c => (string)c["id"] == second)["HallBookingItemList"]);

            // PELMELIX repeats the same checks on its own tables: one pending row with
            // requirements, and one cancelled row that every listing below leaves out.
            string pel = Booking("hall_booking_details_pelmelix", "T9 Room P", "2032-07-01 09:00", "2032-07-01 10:00", "0", "1");
            Booking("hall_booking_details_pelmelix", "T9 Room P", "2032-07-02 09:00", "2032-07-02 10:00", "-1");
            Site.Sql("insert into hall_booking.general_requirements_details_pelmelix (Booking_ID,Department,Details,Qty) values (@p0,'T9 IT','Mic','2')", pel);
            Assert.Equal(new[] { pel }, Site.Post("api/HallBooking/Get_Hall_Booking_Details_PELMELIX", new { HallName = "T9 Room P" }).Select(b => (string)b["id"]));
            Assert.Equal(new[] { pel }, Site.Post("api/HallBooking/Get_Hall_Booking_Details_for_Admin_PELMELIX", new { From_Date = "2032-07-01", To_Date = "2032-07-31" }).Select(b => (string)b["id"]));
            var pelCalendar = Site.Post("api/HallBooking/Get_Hall_Booking_Details_for_Calendar_View_PELMELIX", new { HallName = "T9 Room P" }).Single();
            Assert.Equal("Mic", (string)pelCalendar["HallBookingItemList"][0]["Item_Details_New"]);
            // PELMELIX calendar items also carry the item's department as Department_New.
            Assert.Equal("T9 IT", (string)pelCalendar["HallBookingItemList"][0]["Department_New"]);
        }

        [Fact]
        public void General_requirements_for_an_event()
        {
            CleanBookings();
            // T9 IT has two items, so the department routes below must return each department only
            // once.
            Site.Sql("delete from hall_booking.general_requirements_master where Department like 'T9%';" +
                     "insert into hall_booking.general_requirements_master (Department,Details) values ('T9 IT','Projector'),('T9 IT','Laptop'),('T9 FnB','Tea');");
            Assert.Equal(new[] { "T9 FnB", "T9 IT" }, Site.Get("api/HallBooking/Get_Department_List_for_Requirements").Select(d => (string)d["Department"]).Where(d => d.StartsWith("T9")).OrderBy(d => d));
            // The PELMELIX route answers the same departments from the one seeded master table.
            Assert.Equal(new[] { "T9 FnB", "T9 IT" }, Site.Get("api/HallBooking/Get_Department_List_for_Requirements_PELMELIX").Select(d => (string)d["Department"]).Where(d => d.StartsWith("T9")).OrderBy(d => d));
            Assert.Equal(new[] { "Laptop", "Projector" }, Site.Post("api/HallBooking/Get_Item_wise_List_for_Requirements", new { Department = "T9 IT" }).Select(i => (string)i["Item_Details"]).OrderBy(i => i));
            Assert.Equal(new[] { "Tea" }, Site.Post("api/HallBooking/Get_Item_wise_List_for_Requirements_PELMELIX", new { Department = "T9 FnB" }).Select(i => (string)i["Item_Details"]));

            string booking = Booking("hall_booking_details", "T9 Hall A", "2033-01-10 09:00", "2033-01-10 10:00", "0");
            // The route takes an array of items for one booking, with HallID holding the booking
            // id. Saving the items also sets that booking's General_Requirements to '1', as the
            // next query checks.
            var saved = Site.Post("api/HallBooking/Insert_Generel_Requirement_Details", new object[] {
                new { HallID = booking, Department = "T9 IT", Detail = "Projector", Count = "1" }, new { HallID = booking, Department = "T9 FnB", Detail = "Tea", Count = "30" } });
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            Assert.Equal("1", Site.Query("select General_Requirements from hall_booking.hall_booking_details where id=@p0", booking).Rows[0][0]);
            var list = Site.Post("api/HallBooking/Get_Requirements_List", new { Booking_ID = booking }).OrderBy(i => (string)i["Department"]).ToList();
            // The Detail and Count sent come back as Item_Details and Count.
            Assert.Equal(new[] { "T9 FnB:Tea:30", "T9 IT:Projector:1" }, list.Select(i => (string)i["Department"] + ":" + (string)i["Item_Details"] + ":" + (string)i["Count"]));

            string pel = Booking("hall_booking_details_pelmelix", "T9 Room P", "2033-01-11 09:00", "2033-01-11 10:00", "0");
            // The PELMELIX route writes to general_requirements_details_pelmelix, storing Detail
            // in Details and Count in Qty, as the query below reads back.
            Assert.Equal(1, (int)Site.Post("api/HallBooking/Insert_Generel_Requirement_Details_PELMELIX", new object[] { new { HallID = pel, Department = "T9 IT", Detail = "Mic", Count = "2" } })["ReturnStatus"]);
            Assert.Equal("1", Site.Query("select General_Requirements from hall_booking.hall_booking_details_pelmelix where id=@p0", pel).Rows[0][0]);
            Assert.Equal("Mic", Site.Query("select Details from hall_booking.general_requirements_details_pelmelix where Booking_ID=@p0 and Qty='2'", pel).Rows[0][0]);
            // An empty array saves nothing and answers ReturnStatus 0.
            Assert.Equal(0, (int)Site.Post("api/HallBooking/Insert_Generel_Requirement_Details", new object[0])["ReturnStatus"]);
        }

        [Fact]
        public void Admin_approve_cancel_and_mark_important()
        {
            CleanBookings();
            string a = Booking("hall_booking_details", "T9 Hall A", "2033-02-01 09:00", "2033-02-01 10:00", "0");
            string b = Booking("hall_booking_details", "T9 Hall A", "2033-02-02 09:00", "2033-02-02 10:00", "0");
            // The approve route echoes the id it was given.
            Assert.Equal(a, (string)Site.Post("api/HallBooking/Update_Approved_Status", new { id = a })["id"]);
            Site.Post("api/HallBooking/Update_Canceled_Status", new { id = b });
            // Marking a booking important is separate from approval: it sets IsImportant and
            // leaves isApproved as the approve call set it.
            Site.Post("api/HallBooking/Update_Directors_Office_Status", new { id = a });
            // Ordered by id, row 0 is a and row 1 is b, because a was inserted first.
            var rows = Site.Query("select isApproved,IsImportant from hall_booking.hall_booking_details where id in (@p0,@p1) order by id", a, b);
            Assert.Equal("1", rows.Rows[0]["isApproved"]);
            Assert.Equal("1", rows.Rows[0]["IsImportant"]);
            Assert.Equal("-1", rows.Rows[1]["isApproved"]);
            // Cancelling leaves IsImportant at '0'.
            Assert.Equal("0", rows.Rows[1]["IsImportant"]);

            string p = Booking("hall_booking_details_pelmelix", "T9 Room P", "2033-02-03 09:00", "2033-02-03 10:00", "0");
            string q = Booking("hall_booking_details_pelmelix", "T9 Room P", "2033-02-04 09:00", "2033-02-04 10:00", "0");
            // The PELMELIX routes also take EmpNo and record it as ApprovedBy or CancellationBy,
            // with a timestamp beside it.
            Site.Post("api/HallBooking/Update_Approved_Status_PELMELIX", new { id = p, EmpNo = "T9-E1" });
            Site.Post("api/HallBooking/Update_Canceled_Status_PELMELIX", new { id = q, EmpNo = "T9-E2" });
            // Here the cancelled booking is marked important, showing the flag does not depend on
            // approval.
            Site.Post("api/HallBooking/Update_Directors_Office_Status_PELMELIX", new { id = q });
            var pel = Site.Query("select isApproved,ApprovedBy,ApprovedDate,CancellationBy,CancellationTime,IsImportant from hall_booking.hall_booking_details_pelmelix where id in (@p0,@p1) order by id", p, q);
            Assert.Equal("1", pel.Rows[0]["isApproved"]);
            Assert.Equal("T9-E1", pel.Rows[0]["ApprovedBy"]);
            Assert.NotEqual(DBNull.Value, pel.Rows[0]["ApprovedDate"]);
            // Approval leaves the cancellation columns empty.
            Assert.Equal(DBNull.Value, pel.Rows[0]["CancellationBy"]);
            Assert.Equal("-1", pel.Rows[1]["isApproved"]);
            Assert.Equal("T9-E2", pel.Rows[1]["CancellationBy"]);
            Assert.NotEqual(DBNull.Value, pel.Rows[1]["CancellationTime"]);
            Assert.Equal("1", pel.Rows[1]["IsImportant"]);
        }

        [Fact]
        public void Mail_intimation_to_the_team()
        {
            Site.Sql("delete from hall_booking.mail_list where Mail_ID like 't9.%'; insert into hall_booking.mail_list (Mail_ID) values ('t9.it@hospital.example'),('t9.fnb@hospital.example')");
            // The addresses come back under MailID although the column is Mail_ID, and in the
            // order inserted.
            var team = Site.Get("api/HallBooking/Get_Mail_List_for_Mail_Send").Select(m => (string)m["MailID"]).Where(m => m.StartsWith("t9.")).ToList();
            Assert.Equal(new[] { "t9.it@hospital.example", "t9.fnb@hospital.example" }, team);

            // A unique event name lets Site.Mails pick out exactly this message among any others
            // captured.
            string evt = "T9 Conclave " + Guid.NewGuid().ToString("N");
            // To_Mail_ID is one comma-separated string. The dates are sent already formatted and
            // appear unchanged in the body.
            var sent = Site.Post("api/HallBooking/Mail_Send_for_Hall_Booking", new { To_Mail_ID = string.Join(",", team), CC_Mail_ID = "t9.booker@hospital.example", HallName = "Hall 2", EventName = evt,
                From_Date = "01/03/2031 09:00", To_Date = "01/03/2031 11:30", Booking_Person_MailID = "t9.booker@hospital.example", Booking_Person_ContactNo = "9000000009" });
            Assert.Equal(evt, (string)sent["EventName"]);
            string mail = Site.Mails(evt).Single();
            // The recipients are the To list, then the CC, then one more address the server adds.
            // The trailing newline makes the match fail if any further recipient follows.
            Assert.Contains("X-RcptTo: t9.it@hospital.example, t9.fnb@hospital.example, t9.booker@hospital.example, bcc.archive@hospital.example\n", mail);
            Assert.Contains("Subject: Hall Booking Details - Intimation", mail);
            // The body is an HTML table with one label cell and one value cell per row.
            Assert.Contains("<td>Hall Name:</td><td>Hall 2</td>", mail);
            Assert.Contains("<td>Event Start Date:</td><td>01/03/2031 09:00</td></tr><tr><td>Event End Date:</td><td>01/03/2031 11:30</td>", mail);
        }

        [Fact]
        public void Training_returns_and_payable_report_logins()
        {
            // TR1 has both rights. TR2 is unblocked but has neither right, and TR3 has both but is
            // blocked. None has a hall booking right, so these routes check only their own columns
            // and Blocked.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T9-TR%';" + Users +
                     "('T9-TR1','pw1','T9 Devi','Quality','0','t9.devi',null,null,null,null,'1','1'),('T9-TR2','pw2','T9 Elan','Finance','0','t9.elan',null,null,null,null,'0','0')," +
                     "('T9-TR3','pw3','T9 Fathima','Finance','1','t9.fathima',null,null,null,null,'1','1')");
            var training = Login("LoginCheck_Training_Returns", "T9-TR1", "pw1");
            Assert.Equal(1, (int)training["ReturnStatus"]);
            Assert.Equal("T9 Devi", (string)training["EmpName"]);
            Assert.Equal("Quality", (string)training["Department"]);
            Assert.Equal("1", (string)training["AdminPriority"]);
            // The payable-report route accepts TR1 through its own right.
            var payable = Login("LoginCheck_for_Payable_Report", "T9-TR1", "pw1");
            Assert.Equal(1, (int)payable["ReturnStatus"]);
            Assert.Equal("T9 Devi", (string)payable["EmpName"]);

            foreach (var route in new[] { "LoginCheck_Training_Returns", "LoginCheck_for_Payable_Report" })
            {
                // A wrong password, a missing right and a blocked user each get the same refusal
                // on both routes.
                foreach (var bad in new[] { Login(route, "T9-TR1", "wrong"), Login(route, "T9-TR2", "pw2"), Login(route, "T9-TR3", "pw3") })
                {
                    Assert.Equal(0, (int)bad["ReturnStatus"]);
                    Assert.Equal("Invalid Login", (string)bad["ReturnMessage"]);
                }
            }
            // a refused training-returns login still answers the directory name
            Assert.Equal("t9.elan", (string)Login("LoginCheck_Training_Returns", "T9-TR2", "pw2")["EmpName"]);
        }
    }
}
