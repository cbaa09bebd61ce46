/*
 * Declares a WCF contract that requires a session and has two obsolete operations, each taking a
 * setup or line path and able to report a typed fault.
 */
namespace Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Service {
    using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Faults;

    using System;
	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;

	/// <summary>
	/// SessionMode.Required means any endpoint for this contract needs a binding that supports
	/// sessions, or the service fails to open.
	/// </summary>
	[ServiceContract(
		Namespace = "http://www.siplace.com/OIB/2008/05/SiplacePro/LineControl/Contracts/Service",
		SessionMode = SessionMode.Required)]
    [SuppressMessage("Microsoft.Maintainability", "CA1713:ConsiderRenamingInterfaceMethodParameters", Justification="WCF Wrapper-Mode must be mapped to the name 'request'; I see no way to change that.")]
    public interface ILineControlInternal
	{
		[OperationContract] [Obsolete] [FaultContract(typeof(SiplaceProLineControlFault))]
		void TestUpdateSetupFromLine(string setupFullPath);

		[OperationContract] [Obsolete] [FaultContract(typeof(SiplaceProLineControlFault))]
		void RemoveLine(string lineFullPath);
		
	}
}
