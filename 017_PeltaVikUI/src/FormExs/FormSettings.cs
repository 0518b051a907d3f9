using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using PeltaVik.Configuration;

namespace PeltaVik.UI.FormExs
{
    /// <summary>
    /// The saved states (bounds, window state, extra values) of the program's forms, one
    /// <see cref="FormState"/> per form class, kept in FormSettings.xml.
    /// </summary>
    [Serializable, XmlSerializerAssembly("PeltaVik.UI.XmlSerializers")]
    public class FormSettings : Settings
    {
        private static FormSettings instance;
        private static readonly string fileName = "FormSettings.xml";

        private List<FormState> formStates = new List<FormState>();

        public override String FileName
        {
            get { return fileName; }
        }

        public List<FormState> FormStates
        {
            get { return this.formStates; }
            set { this.formStates = value ?? new List<FormState>(); }
        }

        /// <summary>
        /// Gets the settings, loaded from their file the first time (defaults when there is none).
        /// </summary>
        public static FormSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (typeof(FormSettings))
                    {
                        if (instance == null)
                        {
                            FormSettings loaded = Load(fileName, typeof(FormSettings), null) as FormSettings ?? new FormSettings();
                            loaded.AutoSaveEnabled = true;
                            Items.Add(loaded);
                            instance = loaded;
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Applies the state saved for the form's class, if any.
        /// </summary>
        public void RestoreState(Form form, bool restoreLocation)
        {
            this.RestoreState(KeyOf(form), form, restoreLocation);
        }

        /// <summary>
        /// Applies the state saved under the name, if any; forms saved under one name share it.
        /// </summary>
        public void RestoreState(string name, Form form, bool restoreLocation)
        {
            FormState state = this.formStates.Find(s => s.Name == name);
            if (state != null)
            {
                state.RestoreState(form, restoreLocation);
            }
        }

        /// <summary>
        /// Records the form's state under its class and saves the settings.
        /// </summary>
        public void SaveState(Form form, bool saveLocation)
        {
            this.SaveState(KeyOf(form), form, saveLocation);
        }

        /// <summary>
        /// Records the form's state under the name and saves the settings.
        /// </summary>
        public void SaveState(string name, Form form, bool saveLocation)
        {
            FormState state = this.formStates.Find(s => s.Name == name);
            if (state == null)
            {
                state = new FormState();
                state.Name = name;
                this.formStates.Add(state);
            }
            state.SaveState(form, saveLocation);
            OnSettingsChanged();
        }

        private static string KeyOf(Form form)
        {
            return form.GetType().FullName;
        }
    }
}
