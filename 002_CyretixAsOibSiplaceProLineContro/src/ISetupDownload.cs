/*
 * Declares a WCF contract with a single fire-and-forget operation that sends a setup download
 * report message.
 */
namespace Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Service {
    using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Message;

    using System;
	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;
	
	[ServiceContract(
		Namespace = "http://www.siplace.com/OIB/2008/05/SiplacePro/LineControl/Contracts/Service")]
	[SuppressMessage("Microsoft.Maintainability", "CA1713:ConsiderRenamingInterfaceMethodParameters", Justification="WCF Wrapper-Mode must be mapped to the name 'request'; I see no way to change that.")]
    public interface ISetupDownload {
		/// <summary>
		/// With IsOneWay set, the caller gets no reply and no fault. The escaped backslash puts one
		/// literal backslash before SetupDownload in the action URI.
		/// </summary>
		[OperationContract(IsOneWay=true,
			Action="http://www.siplace.com/OIB/2008/05/SiplacePro/LineControl/Contracts/Service\\SetupDownload")]
		void SetupDownloadReport(SetupDownloadReportRequest request);
	}
}
