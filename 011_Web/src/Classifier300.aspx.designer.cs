namespace Web
{
    public partial class Classifier300
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager scriptManager;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl RfcTitle;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblCompany;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mnuEmpresas;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor mnuDescargar;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor mnuvisor;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor mnuManagerrfc;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl automaticas;
    }
}
