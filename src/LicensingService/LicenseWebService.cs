using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LicensingService
{
    [WebServiceBinding(Name = "DeployLX|Licensing® ServerSoap", Namespace = "http://www.xheo.com/licensing/v3_0")]
    [GeneratedCode("wsdl", "4.6.81.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    internal class LicenseWebService : SoapHttpClientProtocol
    {
        private SendOrPostCallback getExpiryDateOperationCompleted;

        private SendOrPostCallback dispatchOperationCompleted;

        public LicenseWebService()
        {
            this.Url = StringTable.TFAbSYBooe(17678);
        }

        public event BovadaHandConverter.GetExpiryDateCompletedEventHandler GetExpiryDateCompleted;

        public event BovadaHandConverter.DispatchCompletedEventHandler DispatchCompleted;

        [SoapDocumentMethod("http://www.xheo.com/licensing/v3_0/GetExpiryDate", RequestNamespace = "http://www.xheo.com/licensing/v3_0", ResponseNamespace = "http://www.xheo.com/licensing/v3_0", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DateTime[] GetExpiryDate(string[] serials)
        {
            object[] results = this.Invoke(StringTable.TFAbSYBooe(17816), new object[] { serials });
            return (DateTime[])results[0];
        }

        public IAsyncResult BeginGetExpiryDate(string[] serials, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke(StringTable.TFAbSYBooe(17816), new object[] { serials }, callback, asyncState);
        }

        public DateTime[] EndGetExpiryDate(IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return (DateTime[])results[0];
        }

        public void GetExpiryDateAsync(string[] serials)
        {
            this.GetExpiryDateAsync(serials, null);
        }

        public void GetExpiryDateAsync(string[] serials, object userState)
        {
            if (this.getExpiryDateOperationCompleted == null)
            {
                this.getExpiryDateOperationCompleted = new SendOrPostCallback(this.OnGetExpiryDateOperationCompleted);
            }
            this.InvokeAsync(StringTable.TFAbSYBooe(17816), new object[] { serials }, this.getExpiryDateOperationCompleted, userState);
        }

        private void OnGetExpiryDateOperationCompleted(object arg)
        {
            if (this.GetExpiryDateCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetExpiryDateCompleted(this, new BovadaHandConverter.GetExpiryDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://www.xheo.com/licensing/v3_0/Dispatch", RequestNamespace = "http://www.xheo.com/licensing/v3_0", ResponseNamespace = "http://www.xheo.com/licensing/v3_0", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] Dispatch(string command, [XmlElement(DataType = "base64Binary")] byte[] licenseXml, string licenseId, string limitId, string key, string clientCulture, string properties, string salt)
        {
            object[] results = this.Invoke(StringTable.TFAbSYBooe(17846), new object[] { command, licenseXml, licenseId, limitId, key, clientCulture, properties, salt });
            return (byte[])results[0];
        }

        public IAsyncResult BeginDispatch(string command, byte[] licenseXml, string licenseId, string limitId, string key, string clientCulture, string properties, string salt, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke(StringTable.TFAbSYBooe(17846), new object[] { command, licenseXml, licenseId, limitId, key, clientCulture, properties, salt }, callback, asyncState);
        }

        public byte[] EndDispatch(IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return (byte[])results[0];
        }

        public void DispatchAsync(string command, byte[] licenseXml, string licenseId, string limitId, string key, string clientCulture, string properties, string salt)
        {
            this.DispatchAsync(command, licenseXml, licenseId, limitId, key, clientCulture, properties, salt, null);
        }

        public void DispatchAsync(string command, byte[] licenseXml, string licenseId, string limitId, string key, string clientCulture, string properties, string salt, object userState)
        {
            if (this.dispatchOperationCompleted == null)
            {
                this.dispatchOperationCompleted = new SendOrPostCallback(this.OnDispatchOperationCompleted);
            }
            this.InvokeAsync(StringTable.TFAbSYBooe(17846), new object[] { command, licenseXml, licenseId, limitId, key, clientCulture, properties, salt }, this.dispatchOperationCompleted, userState);
        }

        private void OnDispatchOperationCompleted(object arg)
        {
            if (this.DispatchCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DispatchCompleted(this, new BovadaHandConverter.DispatchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }
}
