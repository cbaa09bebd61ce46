/*
 * Declares the request-reply counterpart of ISetupDownload, with the same operation name,
 * namespace and action URI but without IsOneWay.
 */
namespace Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Service {
    using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Message;

	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;

	[ServiceContract(
		Namespace = "http://www.siplace.com/OIB/2008/05/SiplacePro/LineControl/Contracts/Service")]
	[SuppressMessage("Microsoft.Maintainability", "CA1713:ConsiderRenamingInterfaceMethodParameters", Justification="WCF Wrapper-Mode must be mapped to the name 'request'; I see no way to change that.")]
    public interface ISetupDownloadReceiver {
		/// <summary>
		/// Because this operation is not one-way, the caller waits for an empty reply, so
		/// service-side errors can reach it as faults.
		/// </summary>
		[OperationContract(
			Action="http://www.siplace.com/OIB/2008/05/SiplacePro/LineControl/Contracts/Service\\SetupDownload")]
		void SetupDownloadReport(SetupDownloadReportRequest request);
	}
}
