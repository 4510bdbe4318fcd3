using System;

namespace VallaVan.Interfaces
{
    /// <summary>
    /// Abstract haven and send events for Wizard
    /// </summary>
    public interface IEvents
    {
        #region Events

        /// <summary>
        /// Event receipe before initialization process
        /// </summary>
        event EventHandler Initialization;

        /// <summary>
        /// Event thrown when GoBack method is called
        /// </summary>
        event EventHandler GoBack;

        /// <summary>
        /// Event thrown when GoNext method is called
        /// </summary>
        event EventHandler GoNext;

        /// <summary>
        /// Event thrown when GoCancel method is called
        /// </summary>
        event EventHandler GoCancel;

        /// <summary>
        /// Show, navigation and header change events that a window subscribes to; the wizard raises
        /// them all with a null sender.
        /// </summary>
        event EventHandler BeforeShow;
        event EventHandler AfterShow;
        event EventHandler BeforeNext;
        event EventHandler BeforeBack;
        event EventHandler WindowTitleChange;
        event EventHandler ActionNameChange;
        event EventHandler ActionDescriptionChange;
        event EventHandler HeaderImageChange;
        event EventHandler AlwaysOnTopChange;
        event EventHandler PageHelpChange;

        #endregion
    }
}
