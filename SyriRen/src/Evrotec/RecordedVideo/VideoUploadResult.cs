/*
 * Numbers the upload server's answers in member order. Every member except Undefined carries a
 * description pair: an identifier-like key followed by English text.
 */
using Syriren.Core.Attributes;

namespace SyriRen.Evrotec.RecordedVideo
{
    /// <summary>The result value the video upload server answers with.</summary>
    public enum VideoUploadResult
    {
        /// <summary>
        /// Undefined is 0, the value of a field never assigned, so it stays until a server answer
        /// is stored.
        /// </summary>
        Undefined,
        [Description("VideoUploadResult_Success_Description", "The server has indicated that the upload of the file has been successfully completed.")]
        Success,
        [Description("VideoUploadResult_ErrorGeneral_Description", "An unexpected failure has occurred.")]
        ErrorGeneral,
        [Description("VideoUploadResult_ErrorAuthentication_Description", "The user credentials submitted for the user are invalid.")]
        ErrorAuthentication,
        [Description("VideoUploadResult_ErrorDBFailure_Description", "The backend database could not persist the video clip upload data.")]
        ErrorDBFailure,
        [Description("VideoUploadResult_ErrorDuplicateClip_Description", "The requested clip does not exist in the backend and could not be uploaded.")]
        ErrorDuplicateClip,
        [Description("VideoUploadResult_ErrorFileIO_Description", "The backend server was unable to process the video clip file.")]
        ErrorFileIO,
        [Description("VideoUploadResult_ErrorMissingFileComponent_Description", "The request doesn't have the correct format.")]
        ErrorMissingFileComponent,
        [Description("VideoUploadResult_ErrorNoAvailableSpace_Description", "The storage device does not have enough space for the file.")]
        ErrorNoAvailableSpace,
        [Description("VideoUploadResult_ErrorQuotaExceeded_Description", "The user quota limit is exceeded.")]
        ErrorQuotaExceeded,
    }
}
