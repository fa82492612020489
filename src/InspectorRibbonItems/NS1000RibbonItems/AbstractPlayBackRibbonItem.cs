/*
 * Shared logic for the voice-mail playback controls: the files come from the owning tab's
 * FilePathCollection, and a subclass only supplies Play. The withMenu flag picks the form: a
 * button playing the first file, or a combo box listing the file names and playing the one chosen.
 * Failures in Play are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationCommon.Features.NS1000;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// Plays the mail's voice-mail files: a button, shown for exactly one file, or a combo box
    /// that lists the files' names, shown for more than one.
    /// </summary>
    public abstract class AbstractPlayBackRibbonItem : AbstractInspectorRibbonItem
    {
        private readonly bool withMenu;

        protected AbstractPlayBackRibbonItem(AbstractInspectorRibbonTab ribbonTab, bool withMenu) : base(ribbonTab)
        {
            this.withMenu = withMenu;
        }

        /// <summary>
        /// Read from the tab on each access; a missing VoiceMail entry gives a new empty list. The
        /// cast needs the owning tab to be an InspectorNS1000RibbonTab.
        /// </summary>
        private List<FileInfo> VoiceMailFiles
        {
            get
            {
                var filePathCollection = ((InspectorNS1000RibbonTab)RibbonTab).FilePathCollection;
                return filePathCollection.ContainsKey(FileType.VoiceMail) ? filePathCollection[FileType.VoiceMail] : new List<FileInfo>();
            }
        }

        public override void OnAction()
        {
            if (VoiceMailFiles.Count > 0)
            {
                PlayFile(VoiceMailFiles[0]);
            }
        }

        public override int GetComboBoxItemCount()
        {
            return VoiceMailFiles.Count;
        }

        public override string GetComboBoxItemLabel(int index)
        {
            // An index outside the list gives an empty label instead of throwing.
            return index >= 0 && index < VoiceMailFiles.Count ? VoiceMailFiles[index].Name : string.Empty;
        }

        public override string GetComboBoxText()
        {
            return Caption;
        }

        /// <summary>
        /// Plays the file whose name was chosen.
        /// </summary>
        public override void OnChange(string text)
        {
            // Matched by file name; if two files share a name the first is played, and unknown
            // text plays nothing.
            FileInfo voiceMail = VoiceMailFiles.FirstOrDefault(file => file.Name == text);
            if (voiceMail != null)
            {
                PlayFile(voiceMail);
            }
        }

        protected override bool CheckSupported()
        {
            // Example: with two files the combo-box form is visible and the button hidden; with
            // one file, the reverse; with none, both are hidden.
            return withMenu ? VoiceMailFiles.Count > 1 : VoiceMailFiles.Count == 1;
        }

        protected abstract void Play(FileInfo voiceMail);

        private void PlayFile(FileInfo voiceMail)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            try
            {
                Play(voiceMail);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
    }
}
