using System;
using System.ComponentModel;
using System.Xml.Serialization;

[Serializable()]
[XmlRoot(Namespace = "", IsNullable = false, ElementName = "root")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class id_file : INotifyPropertyChanged
{
    private id_file_Version versionField;
    private id_file_Product productField;
    private id_file_Setup setupField;
    private id_file_Build buildField;
    private id_file_ProductCode productcodeField;
    private id_file_AppsSettings appssettingsField;

    public id_file_Version version
    {
        get { return this.versionField; }
        set
        {
            this.versionField = value;
            this.RaisePropertyChanged("version");
        }
    }

    public id_file_Product product
    {
        get { return this.productField; }
        set
        {
            this.productField = value;
            this.RaisePropertyChanged("product");
        }
    }

    public id_file_Setup setup
    {
        get { return this.setupField; }
        set
        {
            this.setupField = value;
            this.RaisePropertyChanged("setup");
        }
    }

    public id_file_Build build
    {
        get { return this.buildField; }
        set
        {
            this.buildField = value;
            this.RaisePropertyChanged("build");
        }
    }

    [XmlElement("product-code")]
    public id_file_ProductCode productcode
    {
        get { return this.productcodeField; }
        set
        {
            this.productcodeField = value;
            this.RaisePropertyChanged("productcode");
        }
    }

    [XmlElement("apps-settings")]
    public id_file_AppsSettings appssettings
    {
        get { return this.appssettingsField; }
        set
        {
            this.appssettingsField = value;
            this.RaisePropertyChanged("appssettings");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

[Serializable()]
[DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[XmlType(AnonymousType = true)]
public class id_file_Version : INotifyPropertyChanged
{
    private string versField;
    private string baseversField;
    private string minField;
    private string descriptionField;
    private string verslighttruckField;

    [XmlAttribute()]
    public string vers
    {
        get { return this.versField; }
        set
        {
            this.versField = value;
            this.RaisePropertyChanged("vers");
        }
    }

    [XmlAttribute()]
    public string basevers
    {
        get { return this.baseversField; }
        set
        {
            this.baseversField = value;
            this.RaisePropertyChanged("basevers");
        }
    }

    [XmlAttribute()]
    public string min
    {
        get { return this.minField; }
        set
        {
            this.minField = value;
            this.RaisePropertyChanged("min");
        }
    }

    [XmlAttribute()]
    public string description
    {
        get { return this.descriptionField; }
        set
        {
            this.descriptionField = value;
            this.RaisePropertyChanged("description");
        }
    }

    [XmlAttribute("vers-light-truck")]
    public string verslighttruck
    {
        get { return this.verslighttruckField; }
        set
        {
            this.verslighttruckField = value;
            this.RaisePropertyChanged("verslighttruck");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

[Serializable()]
[XmlType(AnonymousType = true)]
[DesignerCategory("code")]
[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
public class id_file_Product : INotifyPropertyChanged
{
    private string idlogoField;
    private string idpField;
    private string idpattField;

    [XmlAttribute()]
    public string idlogo
    {
        get { return this.idlogoField; }
        set
        {
            this.idlogoField = value;
            this.RaisePropertyChanged("idlogo");
        }
    }

    [XmlAttribute()]
    public string idp
    {
        get { return this.idpField; }
        set
        {
            this.idpField = value;
            this.RaisePropertyChanged("idp");
        }
    }

    [XmlAttribute()]
    public string idpatt
    {
        get { return this.idpattField; }
        set
        {
            this.idpattField = value;
            this.RaisePropertyChanged("idpatt");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

[Serializable()]
[System.Diagnostics.DebuggerStepThrough()]
[XmlType(AnonymousType = true)]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
[DesignerCategory("code")]
public class id_file_Setup : INotifyPropertyChanged
{
    private string brandField;
    private string categoryField;
    private string typeField;

    [XmlAttribute()]
    public string brand
    {
        get { return this.brandField; }
        set
        {
            this.brandField = value;
            this.RaisePropertyChanged("brand");
        }
    }

    [XmlAttribute()]
    public string category
    {
        get { return this.categoryField; }
        set
        {
            this.categoryField = value;
            this.RaisePropertyChanged("category");
        }
    }

    [XmlAttribute()]
    public string type
    {
        get { return this.typeField; }
        set
        {
            this.typeField = value;
            this.RaisePropertyChanged("type");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

[Serializable()]
[System.Diagnostics.DebuggerStepThrough()]
[DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
[XmlType(AnonymousType = true)]
public class id_file_Build : INotifyPropertyChanged
{
    private string bdField;

    [XmlAttribute()]
    public string bd
    {
        get { return this.bdField; }
        set
        {
            this.bdField = value;
            this.RaisePropertyChanged("bd");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

[Serializable()]
[XmlType(AnonymousType = true)]
[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
[DesignerCategory("code")]
public class id_file_ProductCode : INotifyPropertyChanged
{
    private string valueField;

    [XmlAttribute()]
    public string value
    {
        get { return this.valueField; }
        set
        {
            this.valueField = value;
            this.RaisePropertyChanged("value");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

[Serializable()]
[XmlType(AnonymousType = true)]
[DesignerCategory("code")]
public class id_file_AppsSettings
{
}
