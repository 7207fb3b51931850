/*
 * Serves a POST endpoint that runs a MySQL stored procedure with the request's FromDate and turns
 * each row of its first result set into a numbered FoodModel holding the bill date, the food and
 * beverage value and the total sale value.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public partial class DietController:ApiController
    {
      
            [HttpPost]
            [Route("api/Diet/Get_Night_Audit_Report_Details")]
            [ActionName("CurrentMonth")]

            public List<FoodModel> Get_Night_Audit_Report_Details(FoodModel q)
            {

                List<OnlineModel.FoodModel> Details = new List<FoodModel>();
                MySqlConnection myConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                try
                {
                    DataTable diet = new DataTable();
                    MySqlCommand myCommand;

                    DataSet ds1 = new DataSet();

                    myCommand = new MySqlCommand("Get_Night_Audit_Report_Details", myConnection);
                    myCommand.CommandType = CommandType.StoredProcedure;
                    // The date is the procedure's only parameter, bound as a MySQL Date.
                    myCommand.Parameters.Add("FromDate", MySqlDbType.Date).Value = q.FromDate;
                    myConnection.Open();
                    int result = myCommand.ExecuteNonQuery();
                    myConnection.Close();


                    MySqlDataAdapter ad1 = new MySqlDataAdapter(myCommand);

                    ad1 = new MySqlDataAdapter(myCommand);
                    // Fill opens the closed connection itself and closes it afterwards.
                    ad1.Fill(ds1, "credit_employee_details");

                    // Fill adds no table when the procedure returns no result set, so this index
                    // then throws.
                    diet = ds1.Tables[0];
                    for (int i = 0; i < diet.Rows.Count; i++)
                    {
                        FoodModel det = new FoodModel();
                        // Serial numbers are 1-based: the first row gets 1, the second 2.
                        det.SNo = (i + 1);
                        // These column names must match the procedure's column aliases exactly,
                        // spaces included, or the row lookup throws.
                        det.Bill_Date = diet.Rows[i]["Bill Date"].ToString();
                        det.BreakFast = diet.Rows[i]["CAFE-Food & Beverage"].ToString();
                        det.Total_Amount = diet.Rows[i]["Total Sale Value"].ToString();
                        Details.Add(det);
                    }

                    myConnection.Close();
                }
                catch (Exception)
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }
                return Details;
            }
        }
    }
