using System;
using System.Xml.Serialization;

/// <summary>
/// The data.xml file shared with the diagnosis tools: the selected vehicle and the selected system.
/// </summary>
[Serializable()]
[XmlRoot(Namespace = "", IsNullable = false, ElementName = "data")]
public class data
{
    public vehicles vehicles { get; set; }

    public system system { get; set; }
}

/// <summary>
/// The selected vehicle of data.xml: its catalogue path and names, plate, registration and the
/// customer, vehicle and work ids of the customer database.
/// </summary>
[Serializable()]
public class vehicles
{
    public string id { get; set; }
    public string pathid { get; set; }
    public string category { get; set; }
    public string brand { get; set; }
    public string model { get; set; }
    public string motor { get; set; }
    public string motorcode { get; set; }
    public string silhouette { get; set; }
    public string sil_id { get; set; }
    public string period { get; set; }
    public string targa { get; set; }
    public string telaio { get; set; }
    public string vin { get; set; }
    public string nazione { get; set; }
    public string data_immatricolazione { get; set; }
    public string kilometri { get; set; }
    public string matrix_vehicle { get; set; }
    public string idcliente { get; set; }
    public string idveicolo { get; set; }
    public string idintervento { get; set; }
}

/// <summary>
/// The selected vehicle system of data.xml.
/// </summary>
[Serializable()]
public class system
{
    public string id { get; set; }
    public string brand { get; set; }
    public string model { get; set; }
    public string fam { get; set; }
    public string idgrimp { get; set; }
    public string idimp { get; set; }
    public string tit { get; set; }
    public string type { get; set; }
    public string version { get; set; }
    public string period { get; set; }
    public string note { get; set; }
}

/// <summary>
/// The status file the calling tools read after a request: error id, description and time.
/// </summary>
[Serializable()]
[XmlRoot(Namespace = "", IsNullable = false, ElementName = "fileStatus")]
public class fileStatus
{
    public sbyte id_err { get; set; }
    public string Descrizione { get; set; }
    public string date { get; set; }
    public string file { get; set; }
}
