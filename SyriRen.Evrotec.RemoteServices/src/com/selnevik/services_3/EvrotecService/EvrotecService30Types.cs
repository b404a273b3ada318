/*
 * Enums and placeholder classes used as reply and argument types of the service, each mapped by
 * XmlType to the service's XML namespace. XmlSerializer writes and reads enum members by name, so
 * renaming a member changes what goes over the wire.
 */
namespace SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService {
    using System.Xml.Serialization;

    [XmlType(Namespace="http://www.selnevik.com/schemas/werksservice/")]
    public enum ResponseType {
        ServiceResponseOK,
        ServiceResponseCommError,
        ServiceResponseServiceUnreachable,
        ServiceResponseServiceNotFound,
        ServiceResponseProxyReject,
        ServiceResponseSecureConnectionFailure,
        ServiceResponseCommunicationClientError,
        ServiceResponseCommunicationNotUnderstood,
        ServiceResponseCommunicationServerError,
        ServiceResponseCommunicationVersionMismatch,
    }

    [XmlType(Namespace="http://www.selnevik.com/schemas/werksservice/")]
    public enum AccountResponse {
        SUCCESS,
        /// <summary>
        /// Success is an alias of SUCCESS (value 0), and XmlIgnore leaves SUCCESS as the serialized
        /// name. Because Success is 0, MissingOrInvalidTicket gets value 1.
        /// </summary>
        [XmlIgnore]
        Success = SUCCESS,
        MissingOrInvalidTicket,
        ALREADY_EXISTS,
        NO_MATCH,
        TICKET_EXPIRES,
        INVALID_SITE_CONFIGURATION,
        INVALID_EMAIL,
        SITENAME_TOO_SHORT,
        INVALID_CHARACTERS,
        VERIFYEMAIL_ARGUMENT_NULL,
        SERVERNAME_ARGUMENT_NULL,
        PASSWORD_ARGUMENT_NULL,
        EMAIL_ARGUMENT_NULL,
        CHECK_EMAIL_NOT_VALID,
    }

    [XmlType(Namespace="http://www.selnevik.com/schemas/werksservice/")]
    public enum StreamType {
        None,
        Pull,
        Push,
    }

    [XmlType(Namespace="http://www.selnevik.com/schemas/werksservice/")]
    public enum StreamFunctionType {
        SingleCamera,
        SlideShow,
        Multiview,
    }

    [XmlType(Namespace="http://www.selnevik.com/schemas/werksservice/")]
    public class HeartbeatResponseType2 {
    }

    [XmlType(Namespace="http://www.selnevik.com/schemas/werksservice/")]
    public class EvrotecCameraType {
    }
}
