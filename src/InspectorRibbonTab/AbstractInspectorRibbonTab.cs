namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Lorvolin.CA.OutlookIntegration2010.Inspector;
    using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems;
    using Lorvolin.LoggerIF;
    using Lorvolin.LoggerIF.Verbose;
    
    using stdole;

    /// <summary>
    /// Base for message window ribbon tabs. Each ribbon callback finds its item by the control's
    /// Tag in RibbonItemCollection, so a Tag must match an item key exactly or the callback falls
    /// back to its default.
    /// </summary>
    public abstract class AbstractInspectorRibbonTab
    {
        #region Fields (2) 

        private Dictionary<string, AbstractInspectorRibbonItem> ribbonItemCollection = new Dictionary<string, AbstractInspectorRibbonItem>();

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a ribbon tab instance.
        /// </summary>
        /// <param name="wrappedInspector">Inspector instance.</param>
        /// <param name="ribbon">Ribbon UI instance.</param>
        protected AbstractInspectorRibbonTab(WrappedInspector wrappedInspector, IRibbonUI ribbon)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            this.WrappedInspector = wrappedInspector;
            this.Ribbon = ribbon;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        #endregion Constructors 

        #region Delegates and Events (1) 

        #region Events (1) 

        /// <summary>
        /// Ribbon invalidation must happen on the UI thread. A call from another thread is posted
        /// there asynchronously and returns at once, so the ribbon refreshes later, not before this
        /// call returns.
        /// </summary>
        protected internal void Invalidate()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                if (WrappedInspector.Manager.ThisAddIn.Controller.UIThreadAccessor.InvokeRequired)
                {
                    WrappedInspector.Manager.ThisAddIn.Controller.UIThreadAccessor.BeginInvoke(new MethodInvoker(
                         () =>
                         {
                             this.Invalidate();
                         })
                     );
                    return;
                }
                else
                {
                    // Ribbon can be null until SetRibbonInstance runs; in that case the call does
                    // nothing.
                    if (this.Ribbon != null)
                    {
                        this.Ribbon.Invalidate();
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        #endregion Events 

        #endregion Delegates and Events 

        #region Properties (3) 
        /// <summary>
        /// Name of Inspector Ribbon tab.
        /// </summary>
        protected string Name { get; set; }

        /// <summary>
        /// Ribbon item collection.
        /// </summary>
        protected Dictionary<string, AbstractInspectorRibbonItem> RibbonItemCollection
        {
            get
            {
                return this.ribbonItemCollection;
            }
        }

        /// <summary>
        /// Gets or sets Ribbon UI instance.
        /// </summary>
        public IRibbonUI Ribbon { get; set; }

        /// <summary>
        /// Inspector instance.
        /// </summary>
        public WrappedInspector WrappedInspector { get; set; }

        #endregion Properties 

        #region Methods (20) 

        /// <summary>
        /// Set ribbon to inspector tab.
        /// </summary>
        /// <param name="ribbonUI">Instance of IRibbonUI.</param>
        public void SetRibbonInstance(IRibbonUI ribbonUI)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            this.Ribbon = ribbonUI;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Initialize all ribbon items and events.
        /// </summary>
        public virtual void Initialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                foreach (AbstractInspectorRibbonItem ribbonItem in ribbonItemCollection.Values)
                {
                    ribbonItem.Initialize();
                }

                this.ConnectEvent();
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// UnInitialize all ribbon items and events.
        /// </summary>
        public virtual void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            foreach (AbstractInspectorRibbonItem ribbonItem in ribbonItemCollection.Values)
            {
                ribbonItem.Deinitialize();
            }

            this.DisconnectEvent();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Connect all events.
        /// </summary>
        protected virtual void ConnectEvent() 
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Disconnect all events.
        /// </summary>
        protected virtual void DisconnectEvent() 
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Gets a ribbon control's image.
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <returns>Ribbon control's image.</returns>
        public virtual IPictureDisp GetImage(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            if (control != null)
            {
                // A null control, an empty Tag or an unknown Tag all return a null image.
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
                    return ribbonItem.GetImage();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return null;
        }

        /// <summary>
        /// Handles a ribbon control's action.
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        public void OnAction(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    ribbonItem.OnAction();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Gets the number of the items in an IRibbonControl.
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <returns>The number of the items in an IRibbonControl.</returns>
        public int GetComboBoxItemCount(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            int itemCount = 0;
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    itemCount = ribbonItem.GetComboBoxItemCount();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return itemCount;
        }

        /// <summary>
        /// Gets the display text for the item at a specified index.
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <param name="index">A value from 0 through the value that the getItemCount attribute returns.</param>
        /// <returns>The display text for the item at a specified index.</returns>
        public string GetComboBoxItemLabel(IRibbonControl control, int index)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            string label = string.Empty;
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    label = ribbonItem.GetComboBoxItemLabel(index);
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return label;
        }

        /// <summary>
        /// Gets the text that is entered or selected for an IRibbonControl.
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <returns>The text that is entered or selected.</returns>
        public string GetComboBoxText(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            string label = string.Empty;
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    label = ribbonItem.GetComboBoxText();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return label;
        }

        /// <summary>
        /// Handles an IRibbonControl's response to a change in VariantType.
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <param name="text">The selected or entered string.</param>
        public void OnChange(IRibbonControl control, string text)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    ribbonItem.OnChange(text);
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// This method is used to gets user label for a ribbon control. 
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <returns>User label.</returns>
        public virtual string GetLabel(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            string ribbonItemLabel = string.Empty;
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    ribbonItemLabel = ribbonItem.GetLabel();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return ribbonItemLabel;
        }

        /// <summary>
        /// This method is used to gets whether to show the ribbon controls.  
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <returns>Whether to show the ribbon controls.</returns>
        public virtual bool GetVisible(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            bool ribbonItemVisible = false;
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    ribbonItemVisible = ribbonItem.GetVisible();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return ribbonItemVisible;
        }

        /// <summary>
        /// This method is used to gets whether to enable the user interactivity of the ribbon controls.
        ///  False to disable the controls; true (default) to enable it.
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <returns>Whether to enable the user interactivity of the ribbon controls.</returns>
        public virtual bool GetEnabled(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            bool ribbonItemEnabled = false;
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    ribbonItemEnabled = ribbonItem.GetEnable();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return ribbonItemEnabled;
        }

        /// <summary>
        /// This method is used to gets the XML content of the ribbon controls.
        /// </summary>
        /// <param name="control">Ribbon control.</param>
        /// <returns>The XML content of the ribbon controls.</returns>
        public virtual string GetContent(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            if (control != null)
            {
                AbstractInspectorRibbonItem ribbonItem = GetCallControlRibbonItem(control.Tag);
                if (ribbonItem != null)
                {
                    DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
                    return ribbonItem.GetContent();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return string.Empty;
        }

        /// <summary>
        /// This method is used to get control click item.
        /// </summary>
        /// <param name="tag">Tag information.</param>
        /// <returns>Control click item.</returns>
        private AbstractInspectorRibbonItem GetCallControlRibbonItem(string tag)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // The IsNullOrEmpty check comes first because ContainsKey throws on a null key.
            if (!string.IsNullOrEmpty(tag) && this.RibbonItemCollection.ContainsKey(tag))
            {
                DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
                return this.RibbonItemCollection[tag];
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return null;
        }
        #endregion Methods
    }

}
