<%@ WebService Language="C#" Class="Caller" %>
// Stand-in for the management service's Caller.asmx, for local testing only.
// It serves the three methods the caller-ID program uses, from App_Data/Caller.xml.

using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Services;
using System.Xml;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class Caller : WebService
{
    private XmlDocument LoadData()
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Server.MapPath("~/App_Data/Caller.xml"));
        return doc;
    }

    /// <summary>
    /// 1: logged in, -1: unknown school number, -2: wrong password
    /// </summary>
    [WebMethod(EnableSession = true)]
    public int SchoolLogin(int schoolNumber, string password, string machineCode, decimal version)
    {
        XmlNode school = LoadData().SelectSingleNode("/caller/school[@number='" + schoolNumber + "']");
        if (school == null)
            return -1;
        if (school.Attributes["password"].Value != password)
            return -2;
        Session["SchoolNumber"] = schoolNumber;
        return 1;
    }

    [WebMethod(EnableSession = true)]
    public bool IsSchoolLogin()
    {
        return Session["SchoolNumber"] != null;
    }

    /// <summary>
    /// Tables[0]: the client with this number (no rows when unknown),
    /// Tables[1]: the latest visit of that client (possibly no rows).
    /// </summary>
    [WebMethod(EnableSession = true)]
    public DataSet GetCallerInfo(string tel)
    {
        if (!IsSchoolLogin())
            throw new Exception("Not logged in.");

        XmlElement client = null;
        foreach (XmlElement node in LoadData().SelectNodes("/caller/client"))
        {
            if (node.GetAttribute("tel") == tel)
            {
                client = node;
                break;
            }
        }

        DataSet ds = new DataSet("CallerInfo");
        DataTable info = ds.Tables.Add("Table");
        info.Columns.Add("clienttype", typeof(int));
        if (client != null && client.GetAttribute("type") == "2")
        {
            info.Columns.Add("PotentialID", typeof(int));
            info.Columns.Add("PotentialName", typeof(string));
            info.Columns.Add("TrueName", typeof(string));
        }
        else
        {
            info.Columns.Add("ClientID", typeof(int));
            info.Columns.Add("ClientName", typeof(string));
            info.Columns.Add("ConsultantName", typeof(string));
        }
        info.Columns.Add("Contact", typeof(string));

        DataTable visit = ds.Tables.Add("Table1");
        visit.Columns.Add("Content", typeof(string));
        visit.Columns.Add("DateAndTime", typeof(DateTime)).DateTimeMode = DataSetDateTime.Unspecified;
        visit.Columns.Add("TrueName", typeof(string));

        if (client == null)
            return ds;

        info.Rows.Add(int.Parse(client.GetAttribute("type")), int.Parse(client.GetAttribute("id")),
            client.GetAttribute("name"), client.GetAttribute("consultant"), client.GetAttribute("contact"));

        XmlElement latest = null;
        DateTime latestDate = DateTime.MinValue;
        foreach (XmlElement v in client.SelectNodes("visit"))
        {
            DateTime d = DateTime.ParseExact(v.GetAttribute("date"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (latest == null || d > latestDate)
            {
                latest = v;
                latestDate = d;
            }
        }
        if (latest != null)
            visit.Rows.Add(latest.InnerText, latestDate, latest.GetAttribute("user"));

        return ds;
    }
}
