// The client of the licensing service (its service reference): the contract, its data types and the client,
// with the members that the add-in reads or sets.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TorraTia.QARCService
{
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IEVSABEXService")]
    public interface IEVSABEXService
    {
        [OperationContract]
        SessionResponse2 OpenSession2(SessionRequest2 request);

        /// <summary>
        /// Without IsOneWay, a void operation such as CloseSession still waits for the service's
        /// reply, so a fault from the service still comes back to the caller as an exception.
        /// </summary>
        [OperationContract]
        void CloseSession(SessionCloseRequest request);

        [OperationContract]
        EntitlementResponse GetEntitlements(EntitlementRequest request);

        [OperationContract]
        EntitlementRedemptionResponse RegisterEntitlement(EntitlementRedemption request);

        [OperationContract]
        EntitlementDelegateResponse DelegateEntitlement(EntitlementDelegateRequest request);

        [OperationContract]
        MultibandFileResponse GetFileMultiband(FileRequest request);

        [OperationContract]
        void RecordUse(UsageRequest request);
    }

    /// <summary>
    /// Each method only forwards to ClientBase's Channel. Once a call faults, the WCF channel is
    /// left faulted, so later calls on the same client throw and a new client has to be made.
    /// </summary>
    public class EVSABEXServiceClient : ClientBase<IEVSABEXService>, IEVSABEXService
    {
        /// <summary>
        /// The binding and address come only from the caller; nothing is read from a configuration
        /// file.
        /// </summary>
        public EVSABEXServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        public SessionResponse2 OpenSession2(SessionRequest2 request) => Channel.OpenSession2(request);
        public void CloseSession(SessionCloseRequest request) => Channel.CloseSession(request);
        public EntitlementResponse GetEntitlements(EntitlementRequest request) => Channel.GetEntitlements(request);
        public EntitlementRedemptionResponse RegisterEntitlement(EntitlementRedemption request) => Channel.RegisterEntitlement(request);
        public EntitlementDelegateResponse DelegateEntitlement(EntitlementDelegateRequest request) => Channel.DelegateEntitlement(request);
        public MultibandFileResponse GetFileMultiband(FileRequest request) => Channel.GetFileMultiband(request);
        public void RecordUse(UsageRequest request) => Channel.RecordUse(request);
    }

    [DataContract]
    public class SessionRequest2
    {
        /// <summary>
        /// With no Order on any DataMember, the DataContractSerializer writes members
        /// alphabetically by name, so renaming a property changes both its element name and its
        /// place on the wire.
        /// </summary>
        [DataMember] public Version ClientPluginVersion { get; set; }
        [DataMember] public ClientInformation ClientInfo { get; set; }
        [DataMember] public AuthenticationInformation[] Authentication { get; set; }

        [DataContract]
        public class ClientInformation
        {
            /// <summary>
            /// Enum values are serialized by member name, so renaming Autodesk_Revit changes what
            /// is sent. The same holds for every enum in this file.
            /// </summary>
            public enum ClientFamily { Autodesk_Revit }

            [DataMember] public ClientFamily Family { get; set; }
            [DataMember] public string VersionName { get; set; }
            [DataMember] public string VersionNumber { get; set; }
            [DataMember] public string BuildNumber { get; set; }
        }

        [DataContract]
        public class AuthenticationInformation
        {
            public enum AuthenticationType { A360, StoreLogin }
            /// <summary>
            /// Which of these keys go with which AuthType is not enforced by these types; the
            /// dictionary takes any mix.
            /// </summary>
            public enum AuthenticationAttribute { Key, Username, Password }

            [DataMember] public AuthenticationType AuthType { get; set; }
            [DataMember] public Dictionary<AuthenticationAttribute, string> Attributes { get; set; }
        }
    }

    [DataContract]
    public class SessionResponse2
    {
        public enum SessionStatus { Success, Refused }

        [DataMember] public SessionStatus Status { get; set; }
        /// <summary>
        /// Each later request type in this file (close, entitlements, redemption, delegation, file,
        /// usage) has a Guid Token field of the same type as this one.
        /// </summary>
        [DataMember] public Guid Token { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public string PluginUpdateSas { get; set; }
        [DataMember] public ProductInformation[] AvailableProducts { get; set; }
    }

    [DataContract]
    public class SessionCloseRequest
    {
        [DataMember] public Guid Token { get; set; }
    }

    [DataContract]
    public class ProductInformation
    {
        [DataMember] public string ProductName { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public byte[] Icon { get; set; }
        [DataMember] public IconInformation[] Icons { get; set; }
        /// <summary>
        /// Nullable, so an absent value reads as null, which a reader must tell apart from false.
        /// </summary>
        [DataMember] public bool? BrandThumbnails { get; set; }
        [DataMember] public FileInformation[] ProductFiles { get; set; }
        [DataMember] public FileLinkInformation[] SupportFileLinks { get; set; }
    }

    [DataContract]
    public class IconInformation
    {
        [DataMember] public int Resolution { get; set; }
        [DataMember] public byte[] Data { get; set; }
    }

    [DataContract]
    public class FileInformation
    {
        [DataMember] public string FileType { get; set; }
        [DataMember] public string Path { get; set; }
        [DataMember] public Guid RequestId { get; set; }
    }

    [DataContract]
    public class FileLinkInformation
    {
        [DataMember] public Guid ParentFileId { get; set; }
        [DataMember] public Guid SupportFileId { get; set; }
    }

    /// <summary>
    /// Declared outside any contract class but serialized by name like the nested enums;
    /// MultibandFileResponse uses it.
    /// </summary>
    public enum FileRequestStatus { AuthorizedForDownload, NotAuthorized }

    [DataContract]
    public class FileRequest
    {
        [DataMember] public Guid File { get; set; }
        [DataMember] public Guid Token { get; set; }
    }

    [DataContract]
    public class MultibandFileResponse
    {
        [DataMember] public FileRequestStatus Status { get; set; }
        [DataMember] public string DownloadUri { get; set; }
    }

    [DataContract]
    public class UsageRequest
    {
        [DataMember] public Guid Token { get; set; }
        [DataMember] public Guid File { get; set; }
        [DataMember] public string DocumentName { get; set; }
        [DataMember] public string SheetName { get; set; }
    }

    /// <summary>
    /// Base of the three entitlement responses. The DataContractSerializer writes a base class's
    /// members ahead of a derived class's, so Status and Message come before Entitlements in each
    /// of them.
    /// </summary>
    [DataContract]
    public class QARCResponse
    {
        public enum ResponseStatus { Success, Failure }

        [DataMember] public ResponseStatus Status { get; set; }
        [DataMember] public string Message { get; set; }
    }

    /// <summary>
    /// Each derived response declares its own Entitlements array rather than inheriting one from
    /// QARCResponse.
    /// </summary>
    [DataContract]
    public class EntitlementResponse : QARCResponse
    {
        [DataMember] public EntitlementResponseItem[] Entitlements { get; set; }
    }

    [DataContract]
    public class EntitlementRedemptionResponse : QARCResponse
    {
        /// <summary>
        /// RedeemedItemName is the only extra member on the redemption response.
        /// </summary>
        [DataMember] public EntitlementResponseItem[] Entitlements { get; set; }
        [DataMember] public string RedeemedItemName { get; set; }
    }

    [DataContract]
    public class EntitlementDelegateResponse : QARCResponse
    {
        [DataMember] public EntitlementResponseItem[] Entitlements { get; set; }
    }

    [DataContract]
    public class EntitlementRequest
    {
        [DataMember] public Guid Token { get; set; }
    }

    [DataContract]
    public class EntitlementRedemption
    {
        [DataMember] public Guid Token { get; set; }
        [DataMember] public Guid LicenseKey { get; set; }
    }

    [DataContract]
    public class EntitlementDelegateRequest
    {
        [DataMember] public Guid Token { get; set; }
        [DataMember] public Guid LicenseKey { get; set; }
        [DataMember] public string TargetUser { get; set; }
    }

    [DataContract]
    public class EntitlementResponseItem
    {
        [DataMember] public string EntitlementName { get; set; }
        [DataMember] public string EntitlementOrigin { get; set; }
        [DataMember] public string EntitlementStatus { get; set; }
        /// <summary>
        /// Creation and expiry are nullable, so a missing date deserializes to null rather than to
        /// a default DateTime.
        /// </summary>
        [DataMember] public DateTime? EntitlementCreation { get; set; }
        [DataMember] public DateTime? EntitlementExpiry { get; set; }
        [DataMember] public Guid EntitlementKey { get; set; }
    }
}
