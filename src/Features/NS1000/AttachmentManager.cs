/*
 * Finds a mail item's voice-mail and fax attachments by file extension, classifies the message by
 * which kinds are present, and saves one kind to disk. GetMessageType and both save methods go
 * through GetAttachments, which yields nothing for an item that is not a MailItem, so such items
 * are Other and give empty lists. Each save writes into its own new folder under the temp path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.Features.NS1000
{
    public enum FileType
    {
        VoiceMail,
        Fax
    }

    public enum MessageType
    {
        Other,
        VoiceMailOnly,
        FaxOnly,
        VoiceMailWithFax,
        VoiceMailAndPrintReceiptFax
    }

    /// <summary>
    /// The voice-mail (.wav) and fax (.tif, .tiff) attachments of the phone system's mail.
    /// </summary>
    public class AttachmentManager
    {
        /// <summary>
        /// Extensions are compared after lower-casing, so these entries must stay lower case.
        /// </summary>
        private static readonly string[] SoundExtensions = { ".wav" };
        private static readonly string[] FaxExtensions = { ".tif", ".tiff" };

        /// <summary>
        /// Sound and fax files give VoiceMailWithFax, sound alone VoiceMailOnly, fax
        /// alone FaxOnly; any other item is Other.
        /// </summary>
        public MessageType GetMessageType(object item)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Example: a mail with "msg.WAV" and "page.tif" sets both hasSound and hasFax, so the
            // result is VoiceMailWithFax.
            bool hasSound = GetAttachments(item, SoundExtensions).Any();
            bool hasFax = GetAttachments(item, FaxExtensions).Any();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            if (hasSound)
            {
                return hasFax ? MessageType.VoiceMailWithFax : MessageType.VoiceMailOnly;
            }
            return hasFax ? MessageType.FaxOnly : MessageType.Other;
        }

        public List<FileInfo> GetAttachedSoundPath(object item)
        {
            return SaveAttachments(item, SoundExtensions);
        }

        public List<FileInfo> GetAttachedFaxPath(object item)
        {
            return SaveAttachments(item, FaxExtensions);
        }

        private static IEnumerable<Attachment> GetAttachments(object item, string[] extensions)
        {
            var mailItem = item as MailItem;
            if (mailItem == null)
            {
                return Enumerable.Empty<Attachment>();
            }
            return mailItem.Attachments.Cast<Attachment>().Where(
                attachment => extensions.Contains(Path.GetExtension(attachment.FileName).ToLowerInvariant()));
        }

        /// <summary>
        /// Saves the attachments into a new temporary folder.
        /// </summary>
        private static List<FileInfo> SaveAttachments(object item, string[] extensions)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // A random folder name per call keeps files from separate saves apart; the folder is
            // created even when no attachment matches.
            string folder = Path.Combine(Path.GetTempPath(), "OutlookIntegration", Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var files = new List<FileInfo>();
            foreach (Attachment attachment in GetAttachments(item, extensions))
            {
                string path = Path.Combine(folder, attachment.FileName);
                attachment.SaveAsFile(path);
                files.Add(new FileInfo(path));
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return files;
        }
    }
}
