/*
 * Carries data for many lists and forms in one flat record, grouped by the file's own section
 * comments: appointments, bills, doctors, lab, training and more. The class has no methods, so
 * values go in and out only through public properties, and nothing checks a value or derives one
 * field from another. Most values are strings, including amounts, dates and some counts, so any
 * parsing happens wherever they are used. Newtonsoft.Json binds JSON keys to properties by name,
 * and JsonProperty attributes map keys that contain spaces, such as "ENCOUNTER NO", onto
 * properties whose C# names cannot contain them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace OnlineModel
{
    /// <summary>
    /// Apart from the nested RequestData type, every member is a public auto-property with get and
    /// set. An instance can be created with new QMSModel() and filled in any order, and no value is
    /// checked when it is set. With default Newtonsoft.Json settings, serializing an instance
    /// writes every property, null strings included, so the output carries every key whether it was
    /// filled or not.
    /// </summary>
    public class QMSModel
    {
        /// <summary>
        /// Count fields are int, so a payload that omits the key leaves 0. A JSON null for an int
        /// property makes Newtonsoft.Json throw during deserialization, because int cannot hold
        /// null, so producers must send a number or leave the key out. The same holds for every
        /// int, double and bool property further down.
        /// </summary>
        public int Leads_MGMHC_Digital_Count { get; set; }
        public int Leads_MGMHC_EMail_Count { get; set; }
        public int Leads_MGMHC_Practo_Count { get; set; }
        public int Leads_MGMHC_Website_Count { get; set; }
        /// <summary>
        /// SNo and SNo1 are independent ints. Nothing in the class numbers rows or relates the two,
        /// so every row that is never set reads 0.
        /// </summary>
        public int SNo { get; set; }
        public int SNo1 { get; set; }
		public string Trainer_Name { get; set; }
        public string Mobile1 { get; set; }
        public string Room { get; set; }
        public string Mobile2 { get; set; }
        public string Procedure { get; set; }
        public string FileName { get; set; }
        public string FileName2 { get; set; }
        public string Employee_Name { get; set; }
        public string Language { get; set; }
        public string Type { get; set; }
        public string Patient_MobileNo { get; set; }
        public string Referred_Doctor_Name { get; set; }
        public string Referred_Doctor_MobileNo { get; set; }
        public string Registered_Time { get; set; }
        public string NewTokenNo { get; set; }
        public string MonthName { get; set; }
        /// <summary>
        /// Money is held as text here and in the bill and revenue fields below, so totals need
        /// parsing first, for example by passing "1200.50" through decimal.TryParse before adding
        /// it. The separators and decimals are whatever the producer wrote.
        /// </summary>
        public string Revenue { get; set; }
        public string Day { get; set; }
        public string RegistredDate { get; set; }
        public string RegistredTime { get; set; }
        public string Bed { get; set; }
        public string Ward { get; set; }
        public string PatientName_Dummy { get; set; }
        public string Department { get; set; }
        /// <summary>
        /// DoctorId and DoctorID in the Doctor Details List differ only in letter case and are
        /// separate properties. Newtonsoft.Json tries an exact-case match first, so a key spelled
        /// "DoctorId" fills this one and "DoctorID" fills the other.
        /// </summary>
        public string DoctorId { get; set; }
        public string DoctorFee { get; set; }
        public string Doctorwithdept { get; set; }
        public string Qualification { get; set; }
        public string DoctorName { get; set; }
        public string EmpNo { get; set; }
        public string UHID { get; set; }
        /// <summary>
        /// Registered_By, Registered_by in the Tumor Board block and RegisteredBy in the TMS List
        /// are three separate properties that differ only by case or an underscore. Filling one
        /// leaves the others null, so readers must use the same spelling the writer used.
        /// </summary>
        public string Registered_By { get; set; }
        public string UHID_Dummy { get; set; }
        public string PatientName { get; set; }
        public string Age { get; set; }
        public string ReasontoVisit { get; set; }
        public string ContactNo { get; set; }
        public string CreatedDateTime { get; set; }
        /// <summary>
        /// Dates and times here and throughout are plain strings with no parsing or format check,
        /// so each value is stored exactly as sent. Comparing or sorting them follows text order,
        /// not clock order: "10:00" sorts before "9:00".
        /// </summary>
        public string AppointmentDateTime { get; set; }
        public string AppointmentTime { get; set; }
        public string TokenNo { get; set; }
        public string DoctorFeesPaid { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string AdminPriority { get; set; }
        public string NewPassword { get; set; }
        public string Remarks { get; set; }
        public string BillDate { get; set; }
        public string BillNo { get; set; }
        public string Title { get; set; }
        public string CheckIn { get; set; }
        public string CheckOut { get; set; }
        public string AtoB { get; set; }
        public string AtoC { get; set; }
        public string BtoC { get; set; }
        public string CtoD { get; set; }
        public string AtoD { get; set; }
        public string BtoD { get; set; }
        public string ToDate { get; set; }
        public string FromDate { get; set; }
        public string ReviewIn { get; set; }
        public string ReviewOut { get; set; }
        public string AppointmentID { get; set; }
        public string MobileNo { get; set; }
        /// <summary>
        /// Status and the upper-case STATUS further down are separate properties, and an exact-case
        /// key such as "STATUS" fills only the latter.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// Sex and SEX in the APP Call List are two properties that differ only in case, as are
        /// Gender and GENDER later on. Each exact-case key fills its own field and leaves the twin
        /// null.
        /// </summary>
        public string Sex { get; set; }
        public string DOB { get; set; }
        /// <summary>
        /// No code here computes RecordCount or RecordCount_Review, and neither tracks the size of
        /// any collection, so whoever fills the record must set them.
        /// </summary>
        public int RecordCount { get; set; }
        public int RecordCount_Review { get; set; }
        public string VisitID { get; set; }
        public string AppointmentDate { get; set; }
        public string EncounterNo { get; set; }
        public string NewEncounterNo { get; set; }
        public string Time { get; set; }
        public int ReturnStatus { get; set; }
        public string ReturnMessage { get; set; }

        /// <summary>
        /// requestSequence and requestType, like requestData, success and message further on, use
        /// lower camel case, so they bind JSON keys written that way, such as "requestType",
        /// exactly as spelled.
        /// </summary>
        public int requestSequence { get; set; }
        public string requestType { get; set; }
        public string Reason { get; set; }


        /// <summary>
        /// This nested type is named QMSModel.RequestData from outside and carries two int ids. A
        /// new instance has both at 0, so a 0 cannot be told apart from an id that was never set.
        /// </summary>
        public class RequestData
        {
            public int visitId { get; set; }
            public int patientId { get; set; }
        }


        /// <summary>
        /// This stays null until it is assigned, or until deserialized JSON supplies an object
        /// under "requestData", in which case Newtonsoft.Json creates a RequestData and fills it.
        /// On a fresh instance, an explicit null or a missing key leaves it null, so code reading
        /// requestData.visitId must check for null first or it gets a NullReferenceException.
        /// </summary>
        public RequestData requestData { get; set; }


        /// <summary>
        /// success defaults to false, so a payload that lacks "success" reads the same as one that
        /// reports false. ReturnStatus and ReturnMessage above are separate fields, and nothing
        /// keeps them in step with success and message.
        /// </summary>
        public bool success { get; set; }
        public string message { get; set; }

        /// <summary>
        /// //APP Call List//
        /// </summary>

        public string APP_BOOKED_BY_USER_NAME { get; set; }
        public string APP_CANCELLED_BY_USER_NAME { get; set; }
        public string APP_CANCELLED_DATE { get; set; }
        public string APP_CANCELLED_REASON { get; set; }
        public string APP_DATE { get; set; }
        /// <summary>
        /// This property binds the underscore key "APPIONTMENT_STATUS", while the spaced key
        /// "APPIONTMENT STATUS" goes to APPIONTMENT_STATUS_DUMMY. Both are matched letter for
        /// letter, so changing the spelling of either would stop it binding JSON that uses the
        /// current spelling.
        /// </summary>
        public string APPIONTMENT_STATUS { get; set; }
        public string CONSULTANT_NAME { get; set; }
        public string DEPARTMENT_NAME { get; set; }
        /// <summary>
        /// MOBILE_NO here and Mobile_No, Mobile_No1, MobileNo and Contact_No elsewhere are all
        /// separate properties. MOBILE_NO and Mobile_No differ only in case and are told apart by
        /// exact-case key matching.
        /// </summary>
        public string MOBILE_NO { get; set; }
        public string PATIENT_NAME { get; set; }
        public string PURPOSE { get; set; }
        public string REFERRED_BY_NAME { get; set; }
        public string REFERRED_TYPE { get; set; }
        public string SATELLITE_LOCATION_NAME { get; set; }
        public string SEX { get; set; }
        public string SLOT_TIME { get; set; }
        public string TEMP_ID { get; set; }
        /// <summary>
        /// encounter binds the key "encounter", while Encounter further down is renamed to
        /// "ENCOUNTER" by its attribute. The two names differ only in case, which Newtonsoft.Json
        /// accepts because it compares resolved names ordinally.
        /// </summary>
        public string encounter { get; set; }
        public string id { get; set; }
        public string newid { get; set; }
        public string UHIDL { get; set; }



        /// <summary>
        /// /////////BILL LIST///////
        /// </summary>

        public string ENCOUNTER_NO { get; set; }
        public string DOCTOR { get; set; }
        public string DEPARTMENT { get; set; }
        /// <summary>
        /// Bill dates reach this class under several spellings, each filling its own property:
        /// "BillDate", "BILL_DATE", "Bill_Date" and "BILL DATE", the last through BILL_DATE_DUMMY's
        /// attribute. BILL_DATE_Dummy has no attribute, so it binds its own name.
        /// </summary>
        public string BILL_DATE { get; set; }
        public string BILL_TIME { get; set; }
        public string INVOICE_BILL_NO { get; set; }
        public string CREDIT_NOTE_NO { get; set; }
        /// <summary>
        /// GROSS_BILL_AMOUNT, DISCOUNT and NET_BILL_AMOUNT are stored separately as text. Nothing
        /// here derives the net from gross minus discount, so all three keep whatever values were
        /// set, whether they agree or not.
        /// </summary>
        public string GROSS_BILL_AMOUNT { get; set; }
        public string DISCOUNT { get; set; }
        public string NET_BILL_AMOUNT { get; set; }
        public string CASH { get; set; }
        public string CARD { get; set; }
        public string CHEQUE { get; set; }
        public string RTGS_ONLINE_TRANSFER { get; set; }
        public string ONLINE_PAYMENT { get; set; }
        public string INSURANCE { get; set; }
        public string PATIENT_DUE_CREDIT { get; set; }
        public string FUND_ADJUSTMENT { get; set; }
        public string TO_BE_REFUND { get; set; }
        public string REMARKS { get; set; }
        public string HOD_REMARKS { get; set; }
        public string PAYOR_TYPE { get; set; }
        public string PAYOR_NAME { get; set; }

        public string DATE { get; set; }

        public string PATIENTNAME { get; set; }

        //Dummy List

        [JsonProperty("ENCOUNTER NO")]
        public string ENCOUNTER_NO_DUMMY { get; set; }

        /// <summary>
        /// Each attribute in this block sets the exact JSON key that Newtonsoft.Json reads and
        /// writes for the property beneath it, replacing the property's own name. This one takes
        /// "PATIENT NAME" and no longer matches a key spelled PATIENT_NAME_DUMMY, while
        /// PATIENT_NAME takes "PATIENT_NAME", so one instance can absorb both shapes.
        /// System.Text.Json ignores these attributes.
        /// </summary>
        [JsonProperty("PATIENT NAME")]
        public string PATIENT_NAME_DUMMY { get; set; }

        [JsonProperty("BILL DATE")]
        public string BILL_DATE_DUMMY { get; set; }

        [JsonProperty("BILL TIME")]
        public string BILL_TIME_DUMMY { get; set; }

        [JsonProperty("MOBILE NO")]
        public string MOBILE_NO_DUMMY { get; set; }

        [JsonProperty("CONSULTANT NAME")]
        public string CONSULTANT_NAME_DUMMY { get; set; }

        [JsonProperty("DEPARTMENT NAME")]
        public string DEPARTMENT_NAME_DUMMY { get; set; }

        [JsonProperty("SLOT TIME")]
        public string SLOT_TIME_DUMMY { get; set; }

        /// <summary>
        /// The key "DATE - TIME", with its spaces and hyphen, must match exactly. Searching a
        /// payload for VISIT_DATE_DUMMY will not find this value, because once the property is
        /// renamed only the attribute string appears in the JSON.
        /// </summary>
        [JsonProperty("DATE - TIME")]
        public string VISIT_DATE_DUMMY { get; set; }

        [JsonProperty("APP DATE")]
        public string APP_DATE_DUMMY { get; set; }

        [JsonProperty("APPIONTMENT STATUS")]
        public string APPIONTMENT_STATUS_DUMMY { get; set; }

        /// <summary>
        /// VISIT_TYPE_BY_DEPARTMENT takes "VISIT TYPE BY DEPARTMENT", while VISIT_TYPE in the Nurse
        /// Call List takes "VISIT TYPE BY PATIENT", so a payload that carries both keys fills two
        /// different fields.
        /// </summary>
        [JsonProperty("VISIT TYPE BY DEPARTMENT")]
        public string VISIT_TYPE_BY_DEPARTMENT { get; set; }
      
        public string BillingTime { get; set; }
        public string Checkin_Time { get; set; }
        public string Checkout_Time { get; set; }




        //Doctor Details List
        public string DoctorID { get; set; }
        public string MGMID { get; set; }
        public string Gender { get; set; }
        public string Designation { get; set; }
        public string Email { get; set; }
        public string DOA { get; set; }
        public string JobType { get; set; }
        public string JobTypeName { get; set; }
        public string RegistrationNo { get; set; }
        public string JoinDate { get; set; }
        public string ContractStart { get; set; }
        public string DepartmentNo { get; set; }
        public string DepartmentName { get; set; }
        public string Specialty { get; set; }
        /// <summary>
        /// IsActive is a string, not a bool, so callers compare text, and nothing here maps it to
        /// true or false. Admission_Status, Radiology_Status and Lab_Status further down are real
        /// bools.
        /// </summary>
        public string IsActive { get; set; }

        //Nurse Call List
        [JsonProperty("VISIT TYPE BY PATIENT")]
        public string VISIT_TYPE { get; set; }
        public int Duration { get; set; }
        //PHAMACY 
        public string CATEGORY { get; set; }
        public string BRANDNAME { get; set; }
        public string GENERICNAME { get; set; }
        public string STRENGTH { get; set; }
        public string MANUFACTURER { get; set; }
        public string THERAPEUTICCLASS { get; set; }

        public string Location { get; set; }
        public string Morning_Nurse { get; set; }
        public string Evening_Nurse { get; set; }
        public string Night_Nurse { get; set; }
        public string Supervisor { get; set; }
        public string Incharge { get; set; }
        public string Secretary { get; set; }

        //AMC Dashboard
        public string EmpName { get; set; }

        public string OT_Details { get; set; }

        //YTD
        public string EmployeeName { get; set; }

        public string EmployeeName_with_Department { get; set; }

        //Radiology Dashboard
        public string Priority { get; set; }

        public string OrderNo { get; set; }

        public string Payor { get; set; }

        public string Order_Date { get; set; }

        public string Order_Qty { get; set; }

        public string Item_Name { get; set; }

        public string Order_By { get; set; }

        public string Ward_Name { get; set; }

        /// <summary>
        /// FilName and FileName are distinct properties, and a key binds only to the one it spells,
        /// so "FilName" never fills FileName.
        /// </summary>
        public string FilName { get; set; }

        public string Uploaded_By { get; set; }

        public string Uploaded_Date { get; set; }

        public string Admission { get; set; }
        public string Admission_Date { get; set; }
        public string Radiology { get; set; }
        public string Lab { get; set; }
        public string Pharmacy { get; set; }
        /// <summary>
        /// These bools default to false, so an omitted flag reads as false. The strings Admission,
        /// Radiology and Lab and the *_Done strings further on are separate values that nothing
        /// keeps consistent with these flags.
        /// </summary>
        public bool Admission_Status { get; set; }
        public bool Radiology_Status { get; set; }
        public bool Lab_Status { get; set; }
        public string Debit { get; set; }
        /// <summary>
        /// Balance is stored, not computed: nothing in the class derives it from Debit and Credit,
        /// so all three must be set together by whoever fills the record.
        /// </summary>
        public string Balance { get; set; }
        public string Credit { get; set; }

        public string SMS_Sent_By { get; set; }

        public string Amount { get; set; }

        public string SMS_Sent_Time { get; set; }

        public string Cross_Referral { get; set; }

        public string Cross_Referral1 { get; set; }

        public string Patient_Type { get; set; }

        public string Service_Group_Name { get; set; }

        public string Service_Code { get; set; }

        public string Service_Name { get; set; }

        public string Service_Qty { get; set; }

        public string Service_UnitPrice { get; set; }

        public string Service_Discount { get; set; }

        public string Bill_Type { get; set; }

        public string Service_Amount { get; set; }

        public string Bed_Type { get; set; }

        public string Company { get; set; }

        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }

        public string Package_Name { get; set; }

        public string Package_Value { get; set; }

        public string Bill_Date { get; set; }

        public string Admission_Remarks { get; set; }

        /// <summary>
        /// Cross-referrals occupy four fixed slots, each with details, a consultation date and
        /// remarks. A fifth referral has nowhere to go without new properties, and unused slots
        /// simply stay null.
        /// </summary>
        public string Cross_Referral_Details_1 { get; set; }

        public string CR1_Consultation_Date { get; set; }

        public string CR1_Remarks { get; set; }

        public string Cross_Referral_Details_2 { get; set; }

        public string CR2_Consultation_Date { get; set; }

        public string CR2_Remarks { get; set; }

        public string Cross_Referral_Details_3 { get; set; }
        public string CR3_Consultation_Date { get; set; }
        public string CR3_Remarks { get; set; }
        public string Cross_Referral_Details_4 { get; set; }
        public string CR4_Consultation_Date { get; set; }
        public string CR4_Remarks { get; set; }
        public string Radiology_Date { get; set; }
        public string Radiology_Remarks { get; set; }
        public string Radiology_Details { get; set; }
        public string Admission_Details { get; set; }
        public string Lab_Details { get; set; }
        public string Procedure_Details { get; set; }
        public string Pharmacy_Details { get; set; }
        public string Upload_File_Path1 { get; set; }
        public string Upload_File_Path2 { get; set; }
        public string Admission_Time { get; set; }
        public string Patient_Arraival_Time { get; set; }

        public string Entered_By { get; set; }
        public string Address { get; set; }
        public string Landmark { get; set; }
        public string District { get; set; }

        public string Procedure_Date { get; set; }
        public string Procedure_Remarks { get; set; }
        public string Lab_Date { get; set; }
        public string Lab_Remarks { get; set; }

        public string DoctorName_With_MGMID { get; set; }
        /// <summary>
        /// From_Date and To_Date are separate from FromDate and ToDate earlier on, so a range
        /// filled under one spelling is not seen by code that reads the other.
        /// </summary>
        public string From_Date { get; set; }
        public string To_Date { get; set; }

        public string OP_Covered_By { get; set; }

        public string IP_Covered_By { get; set; }

        public string Requisition_Type { get; set; }
        public string Telephone_No { get; set; }
        public string Mobile_No { get; set; }
        public string Email_ID { get; set; }

        public string OP_Acknowledged_By { get; set; }
        public string IP_Acknowledged_By { get; set; }
        public string DMS_Acknowledged_By { get; set; }
        public string Request_Doctor_Name { get; set; }
        public string Query { get; set; }
        public string Duty_Type { get; set; }
        public string LoginName { get; set; }
        public string OP_Covered_MGMID { get; set; }

        public string IP_Covered_MGMID { get; set; }

        public string Registered_Empno { get; set; }
        public string Head_EmpNo { get; set; }
        public string Head_MobileNo { get; set; }
        /// <summary>
        /// These counters default to 0 and the class does not tally them. Each holds whatever total
        /// the filler computed, and a JSON null for any of them fails deserialization, as it does
        /// for the other ints.
        /// </summary>
        public int New_Counts { get; set; }
        public int OP_Ack_Counts { get; set; }
        public int IP_Ack_Counts { get; set; }
        public int DMS_Count { get; set; }

        public int HR_Count { get; set; }

        public string HR_Acknowledged_By { get; set; }

        public string OP_Acknowledged_Time { get; set; }
        public string IP_Acknowledged_Time { get; set; }
        public string HOD_Acknowledged_Time { get; set; }
        public string HR_Acknowledged_Time { get; set; }

        public string TestCode { get; set; }
        public string TestDescription { get; set; }
        public string SampleInstructions { get; set; }
        public string Sample { get; set; }
        public string CapColor { get; set; }
        public string Method { get; set; }
        public string CollectionSchedule { get; set; }
        public string TestCompletion { get; set; }
        public string AnalyteDescription { get; set; }
        public string Altered_By { get; set; }
        public string Patient_Name { get; set; }
        public string Encounter_Type { get; set; }
        public string Lab_No { get; set; }
        public string Report_URL { get; set; }
        public string Visit_Date { get; set; }
        public string Report_Triggered_By { get; set; }
        public string Report_Date { get; set; }

        public string COLLECTED_BY { get; set; }

        public int Lab_Count { get; set; }
        /// <summary>
        /// Newtonsoft.Json throws when two properties resolve to the same JSON name, and it
        /// compares those names case-sensitively. "ENCOUNTER" passes because its case differs from
        /// encounter, but an attribute spelled exactly like another property's name or key would
        /// fail when the type's contract is first built.
        /// </summary>
        [JsonProperty("ENCOUNTER")]
        public string Encounter { get; set; }

        /// <summary>
        /// Service_Code above binds "Service_Code" and this property binds "SERVICE CODE", so both
        /// payload shapes can fill one instance. The same split holds for the group name and the
        /// service name below.
        /// </summary>
        [JsonProperty("SERVICE CODE")]
        public string Service_Code_New { get; set; }

        [JsonProperty("SERVICE GROUPNAME")]
        public string Service_Group_Name_New { get; set; }

        [JsonProperty("SERVICE NAME")]
        public string Service_Name_New { get; set; }

        public string CT_Time { get; set; }
        public string CT_Collected_By { get; set; }
        public string IT_Time { get; set; }
        public string IT_Collected_By { get; set; }
        public int IT_RecordCount { get; set; }

        public string PLAIN { get; set; }
        public string EDTA { get; set; }
        public string FLUORIDE { get; set; }
        public string CITRATE { get; set; }
        public string ESR { get; set; }
        public string AEROBIC { get; set; }
        public string ANAEROBIC { get; set; }
        public string URINE_C_S { get; set; }
        public string URINE_R { get; set; }

        /// <summary>
        /// This property binds "DOCTOR NAME" with a space. DOCTOR_NAME in the insurance block binds
        /// the underscore form and DoctorName binds the camel form, so these are three separate
        /// values.
        /// </summary>
        [JsonProperty("DOCTOR NAME")]
        public string DOCTOR_NAME_DUMMY { get; set; }
        public string SPECIALITY { get; set; }

        public string BillCopy { get; set; }
        public string Report_Triggered_Time { get; set; }

        public string Topic { get; set; }
        public string Unit { get; set; }

        public string Faculty { get; set; }
        public string Topic1 { get; set; }
        public string Topic2 { get; set; }
        public string Topic3 { get; set; }
        public string Topic4 { get; set; }
        public string Topic5 { get; set; }
        public string OverAll_Suggesions { get; set; }
        public string Session_Name { get; set; }
        public string Session_Time { get; set; }
        public string Assessment_Name { get; set; }
        public string Assessment_Date { get; set; }
        public string Assessment_Time { get; set; }
        public string Submitted_Time { get; set; }
        public string Venue { get; set; }

        /// <summary>
        /// The hall and module counters are independent ints and no total is kept, so any sum
        /// across them has to be computed by the reader.
        /// </summary>
        public int Hall1_Count { get; set; }
        public int Hall2_Count { get; set; }
        public int IPPharmacy_Count { get; set; }
        public int Sample_Collection_Count { get; set; }
        public int Others_Count { get; set; }
        public int Charm_Video_Consultation_Count { get; set; }
        public int Internal_Modules_Count { get; set; }
        public int IP_Prescription_Count { get; set; }
        public int Lab_Module_Count { get; set; }
        public int Nursing_HIS_Count { get; set; }
        public int Nursing_Ack_Count { get; set; }
        public int HIS_Count { get; set; }

        /// <summary>
        /// Each *_Value int here has a *_Value1 double twin below. The int holds only whole
        /// numbers, so fractional amounts belong in the double, and nothing keeps the two in step:
        /// setting Bill_Value to 120 leaves Bill_Value1 at 0.
        /// </summary>
        public int OP_Pharmacy_Value { get; set; }
        public int Bill_Value { get; set; }
        public int Radiology_Value { get; set; }
        public int Lab_Value { get; set; }
        public int Procedure_Value { get; set; }

        public double OP_Pharmacy_Value1 { get; set; }
        public double Bill_Value1 { get; set; }
        public double Radiology_Value1 { get; set; }
        public double Lab_Value1 { get; set; }
        public double Procedure_Value1 { get; set; }

        public string Pharmacy_Done { get; set; }
        public string Radiology_Done { get; set; }
        public string Lab_Done { get; set; }
        public string Procedure_Done { get; set; }
        public string BILL_DATE_Dummy { get; set; }
        public string Admitted_Under { get; set; }

        public string Call_Back_Date { get; set; }
        public string Appointment_Date { get; set; }
        public string Comments { get; set; }
        public string Called_Date { get; set; }
        public string Called_By { get; set; }
        public string Disposition { get; set; }

        /// <summary>
        /// A second call attempt has its own disposition, call-back date, appointment date and
        /// comments, while the first attempt uses the unsuffixed fields above. There are no slots
        /// for a third attempt.
        /// </summary>
        public string Disposition_2nd_Time_Chance { get; set; }
        public string Call_Back_Date_2nd_Chance { get; set; }
        public string Appointment_Date_2nd_Chance { get; set; }
        public string Comments_2nd_Chance { get; set; }
        /// <summary>
        /// Month/Year, Month1/Year1 and Month2/Year2 are three independent pairs of strings, and
        /// none is derived from a date field.
        /// </summary>
        public string Month { get; set; }
        public string Year { get; set; }

        public string Month1 { get; set; }
        public string Year1 { get; set; }

        public string Month2 { get; set; }
        public string Year2 { get; set; }
        public string Visit_Date_Dummy { get; set; }
        /// <summary>
        /// These tallies are strings, unlike the int counters elsewhere, so they compare as text:
        /// "12" sorts before "9".
        /// </summary>
        public string No_of_Customers { get; set; }
        public string No_of_calls_1st_attempt { get; set; }
        public string No_of_calls_2nd_attempt { get; set; }
        public string No_of_appointment_booked { get; set; }
        public string Agent { get; set; }
        public string No_of_calls_attempt { get; set; }

        /// <summary>
        /// The key "CAREPROVIDER NAME" fills Doctor_Name, and "DOCTOR NR" below fills
        /// DoctorID_DUMMY. The property names do not appear in the JSON, so matching a payload to
        /// these fields means looking up the attribute strings.
        /// </summary>
        [JsonProperty("CAREPROVIDER NAME")]
        public string Doctor_Name { get; set; }

        [JsonProperty("DOCTOR NR")]
        public string DoctorID_DUMMY { get; set; }

        //Discharge SUmary//

        public string IP_No { get; set; }

        /// <summary>
        /// Age and gender arrive together in one string, and nothing here splits it into Age, AGE,
        /// Gender or GENDER.
        /// </summary>
        public string Age_Gender { get; set; }

        public string Phone { get; set; }

        public string Reason_for_Admission { get; set; }

        public string Principle_Diagnosis { get; set; }

        public string Background { get; set; }

        public string Co_Morbidities { get; set; }

        public string Allergies { get; set; }

        public string Physical_Examination { get; set; }

        public string Systemic_Examination { get; set; }

        public string Investigations_Results { get; set; }

        public string Procedures_Performed { get; set; }

        public string Course_in_Hospital { get; set; }

        public string Condition_at_Discharge { get; set; }

        public string Discharge_Medication { get; set; }

        public string Follow_up_advice { get; set; }

        public string Review_Date_and_Time { get; set; }

        public string Primary_Consultant { get; set; }

        public string In_case_of_emergency { get; set; }

        public string Updated_By { get; set; }

        public string Updated_Date { get; set; }

        public string Blood_Group { get; set; }

        public string DOD { get; set; }

        public string Reviewed_By { get; set; }

        public string CP_Update_By { get; set; }

        public string Final_Updated_by { get; set; }

        public string Reviewer_Remarks { get; set; }

        public string CP_Remarks { get; set; }
        /// <summary>
        /// GENDER and AGE differ from Gender and Age only in case and are separate properties, and
        /// exact-case keys decide which one fills.
        /// </summary>
        public string GENDER { get; set; }
        public string AGE { get; set; }
        public string DOCTOR_NAME { get; set; }
        public string SPECIALITY_DEPARTMENT { get; set; }
        public string MOBILE_NUMBER { get; set; }
        public string ATTENDER_NUMBER { get; set; }
        public string EMAIL_ID { get; set; }
        public string BILL_TYPE { get; set; }

        public string INSURANCE_COMPANY_NAME { get; set; }
        public string TPA_NAME { get; set; }

        public string POLICY_DETAIL { get; set; }

        public string CORPORATE_NAME { get; set; }

        public string TREATMENT_PLAN { get; set; }
        public string ROOM_ELIGIBILITY { get; set; }
        public string SUM_INSURED_VALUE { get; set; }
        public string POLICY_INCEPTION { get; set; }
        public string RECEIVED_DATE { get; set; }
        public string RECEIVED_TIME { get; set; }
        public string PACKAGE_CODE { get; set; }
        public string ENTERED_BY { get; set; }
        public string ENCOUNTERNO { get; set; }
        /// <summary>
        /// The key must be "FILE_UPLOADE_NAME" exactly as spelled, and a key spelled any other way
        /// leaves this null.
        /// </summary>
        public string FILE_UPLOADE_NAME { get; set; }

        public string STATUS { get; set; }

        public string PR { get; set; }

        public string BP { get; set; }
        public string RR { get; set; }
        public string Spo2 { get; set; }

        /// <summary>
        /// Brand_Name and GenericName are separate from BRANDNAME and GENERICNAME in the pharmacy
        /// block, and GenericName and GENERICNAME differ only in case.
        /// </summary>
        public string Brand_Name { get; set; }
        public string GenericName { get; set; }
        public string Dose { get; set; }
        public string Frequency { get; set; }
        public string Route { get; set; }
        public string Instructions { get; set; }

        public string Indication { get; set; }

        public string Drug { get; set; }
        public string Types_of_Drug { get; set; }
        public string Durations { get; set; }

        public string Registered_Date { get; set; }
        public string Summary_Type { get; set; }
        /// <summary>
        /// Count is a string here, while every *_Count field is an int, and no conversion links
        /// them.
        /// </summary>
        public string Count { get; set; }

        public string Applicant_Name { get; set; }
        public string Employee_No { get; set; }
        public string Contact_No { get; set; }
        public string Vitals { get; set; }
        public string BLS { get; set; }
        public string Patient_with_breathing_difficulty { get; set; }
        public string Patient_with_chest_pain { get; set; }
        public string Patient_with_seizure { get; set; }
        public string Patient_with_hypoglycemia { get; set; }
        public string Patient_with_hypothermia { get; set; }
        public string Patient_with_hyperthermia { get; set; }
        public string Safe_Medication_Administration { get; set; }
        public string CVC_Care { get; set; }
        public string Tracheostomy_Care { get; set; }
        public string NGT_Feeding { get; set; }
        public string Urinary_Catheter_Care { get; set; }
        public string Handling_Defib { get; set; }
        public string Handling_Infusion_Pump { get; set; }
        public string Handling_Syringe_Pump { get; set; }
        public string Handling_Cardiac_Monitor { get; set; }
        public string Handling_OT_Instruments { get; set; }
        public string BIPAP_Operation { get; set; }
        public string Hygienic_Hand_Washing { get; set; }
        public string PPE { get; set; }
        public string Removing_PPE { get; set; }
        public string Bundle_Care { get; set; }
        public string NSI { get; set; }
        public string BMW { get; set; }
        public string Transmission_Based_Precautions { get; set; }
        public string NABH_JCI_Policies { get; set; }
        public string IPSG_Goals { get; set; }
        public string Emergency_Codes { get; set; }
        public string Nursing_Documentation { get; set; }
        public string Communication_Attitude { get; set; }
        /// <summary>
        /// Each Part*_Status_Count is an int that defaults to 0 and is set by whoever fills the
        /// record, since the class does not count the checklist strings above.
        /// </summary>
        public int Part2_Status_Count { get; set; }

        public int Part3_Status_Count { get; set; }
        public int Part4_Status_Count { get; set; }
        public int Part5_Status_Count { get; set; }
        public string Order_Display_No { get; set; }

        public string EMR_CODE { get; set; }
        public string Kranium_UHID { get; set; }
        public string FIRST_NAME { get; set; }
        public string MID_NAME { get; set; }
        public string LAST_NAME { get; set; }

        public string Final_Updated_Date { get; set; }

        public string Co_Consultants { get; set; }

        public string Name_of_the_procedure { get; set; }

        public string Drug_History { get; set; }

        public string Vendor_Name { get; set; }

        public string Invoice_No { get; set; }

        public string Invoice_Date { get; set; }

        public string Description { get; set; }

        public string Verified_By { get; set; }

        public string Document_Path { get; set; }

        public string Verified_Date { get; set; }

        public string Checked_By { get; set; }

        public string Checked_Date { get; set; }

        public string Approved_By { get; set; }

        public string Approved_Date { get; set; }

        public string EmployeeID { get; set; }
        public string Phone_No { get; set; }
        public string Patient_Vist { get; set; }
        public string Referred_To { get; set; }
        public string Referred_Department { get; set; }
        public string Referred_By { get; set; }
        public string OP_Revenue { get; set; }
        public string IP_Revenue { get; set; }
        public string OP_Pharmacy_Revenue { get; set; }
        public string Patient_Count { get; set; }
        public string Mobile_No1 { get; set; }
        /// <summary>
        /// The revenue_* fields use lower snake case and are separate from Revenue, OP_Revenue and
        /// IP_Revenue, and every amount among them is text.
        /// </summary>
        public string revenue_bill_date { get; set; }
        public string revenue_bill_no { get; set; }
        public string revenue_mrn { get; set; }
        public string revenue_patient_name { get; set; }
        public string revenue_adm_doctor { get; set; }
        public string revenue_department { get; set; }
        public string revenue_encounter_type { get; set; }
        public string revenue_bill_amount { get; set; }

        //TMS List
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public string Name_of_the_Training { get; set; }
        public string Area_of_Training { get; set; }
        public string Type_of_Training { get; set; }
        public string Training_hrs { get; set; }
        public string Trainer_EmpID { get; set; }
        public string Emp_Type { get; set; }
        public string Training_source { get; set; }
        public string RegisteredBy { get; set; }
        public string No_of_participants { get; set; }
        public string Training_Type { get; set; }
        public string Area_Name { get; set; }
        /// <summary>
        /// Training_Source and Training_source above differ only in case, so they are two
        /// properties, as are Empno below and EmpNo near the top.
        /// </summary>
        public string Training_Source { get; set; }
        public string Employee_Type { get; set; }
        public string Training_Vendor_Name { get; set; }
        public string Training_Returns_ID { get; set; }
        public string Empno { get; set; }
        public string Name { get; set; }
        public string Score { get; set; }
        public string Training_Return_ID { get; set; }
        public string RegisteredDate { get; set; }

        //SMS Dashboard
        public string VisitID_with_Date { get; set; }

        public string T_Encounter_ID { get; set; }

        //MLC
        public string Subject { get; set; }
        public string Date_of_Visit { get; set; }


        public string FilePath { get; set; }
        public string str_value { get; set; }

        public string Assessment_Type { get; set; }

        /// <summary>
        /// Score_Value is a double, while Score above is a string. Setting one leaves the other at
        /// its default, so code should read whichever one its producer fills.
        /// </summary>
        public double Score_Value { get; set; }

        public string Signature { get; set; }

        //OBJECT Report
        public string incidentID { get; set; }
        public string incidentPath { get; set; }
        public string Original_Filename { get; set; }


        public string Request_ID { get; set; }
        public string Consultant_Initiating_treatment { get; set; }

        public string Date_of_discussion { get; set; }

        public string Diagnosis { get; set; }

        public string TNM_Stage { get; set; }

        public string Plan_of_treatment { get; set; }

        //Tumor Board 

        public string Registered_by { get; set; }

        public string DoctorCode { get; set; }

        public string Doctor_Category { get; set; }

        public string Clinical_Presentation { get; set; }

        public string Primary_Diagnosis { get; set; }

        public string Medical_Surgery_History { get; set; }

        public string Past_Medications { get; set; }

        public string Pending_Investigations { get; set; }
        public string Handing_Over_To { get; set; }
        public string Handing_Over_To_Doctor_ID { get; set; }
        public string Handing_Over_Time { get; set; }

        public string OTP_Verifified_By { get; set; }

        public string Doctor_ID { get; set; }

        public string OTP { get; set; }
        public string Final_OTP_Verified { get; set; }

        public string OTP_Verified { get; set; }
        public string Tumor_Area { get; set; }



        public int Tumor_Board_discussion_Count { get; set; }
        public int Doctor_Handing_Over_Count { get; set; }

        public int Dummy_Count { get; set; }

        public int Actual_Count { get; set; }


        public string Complaint_ID { get; set; }
        public string Dummy_Status { get; set; }

        /// <summary>
        /// These int lead counters follow the same pattern as the four Leads_*_Count properties at
        /// the top, with a different middle segment. All default to 0 and each is independent of
        /// the others.
        /// </summary>
        public int Website_Booking_Appointment_Count { get; set; }

        public int Leads_FENROFEN_Website_Count { get; set; }

        public int Leads_FENROFEN_Practo_Count { get; set; }

        public int Leads_FENROFEN_EMail_Count { get; set; }

        public int Leads_FENROFEN_Digital_Count { get; set; }
    }
}
