/*
 * Groups the filter controls placed in FilterContainer into one composite filter, naming them f0,
 * f1 and so on in the order the container lists them. Property setters for data type, length, base
 * key, active state and field prefix, as well as tooltip, where-criterion and clear calls, are
 * passed on to every child. Initialization runs only while the control is not yet Initialised and
 * collects children only into an empty FilterControls list, so repeated calls do not add them
 * twice.
 */
namespace BelvaRia
{
    using C1.Win.C1Input;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class JcFilterControlArray : JcFilterControl
    {
        private IContainer components = null;
        /// <summary>
        /// Kept locally and pushed to the children that are already collected at the time it is
        /// set.
        /// </summary>
        private int maxLength = 0;
        private string baseKey = "";

        public JcFilterControlArray()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "JcFilterControlArray";
            this.Size = new System.Drawing.Size(152, 136);
            this.Load += new System.EventHandler(this.JcFilterControlArray_Load);
        }
        /// <summary>
        /// Children are collected and initialized before the base initialization runs.
        /// </summary>
        public override void InitializeJcControl()
        {
            if (!Initialised)
            {
                InitFilterControls();
                base.InitializeJcControl();
            }
        }
        public override JcFilterControlType FilterControlType
        {
            get
            {
                return JcFilterControlType.Array;
            }
        }
        public override Type FilterDataType
        {
            get
            {
                // With no children yet, the type is reported as string; otherwise the first
                // child's type stands for all of them.
                if (FilterControls.Count == 0)
                {
                    return typeof(string);
                }
                return FilterControls[0].FilterDataType;
            }
            set
            {
                foreach (JcFilterControl ctl in this.FilterControls)
                {
                    ctl.FilterDataType = value;
                }
            }
        }
        public override int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                maxLength = value;
                foreach (JcFilterControl ctl in this.FilterControls)
                {
                    ctl.MaxLength = maxLength;
                }
            }
        }
        public override string BaseKey
        {
            get
            {
                return baseKey;
            }
            set
            {
                // The stored value is what the getter returns, but each child receives
                // QualifiedName rather than this value.
                baseKey = value;
                foreach (JcFilterControl ctl in this.FilterControls)
                {
                    ctl.BaseKey = QualifiedName;
                }
            }
        }
        public override bool Active
        {
            get
            {
                return base.Active;
            }
            set
            {
                base.Active = value;
                foreach (JcFilterControl ctl in this.FilterControls)
                {
                    ctl.Active = value;
                }
            }
        }
        protected override void InitFilterControls()
        {
            // Runs only while the list is empty, so the children are collected once.
            if (FilterControls.Count == 0)
            {
                int ctlNo = 0;
                JcFilterControl ctl;
                foreach (Control tmp in FilterContainer.Controls)
                {
                    if (tmp is JcFilterControl)
                    {
                        ctl = (JcFilterControl)tmp;
                        ctl.InitializeJcControl();
                        AddToFilterControls(ctl, "f" + ctlNo.ToString());
                        ctlNo++;
                    }
                }
            }
        }
        /// <summary>
        /// Gives the child its positional name and the composite's QualifiedName as base key before
        /// it is added to the list.
        /// </summary>
        public virtual void AddToFilterControls(JcFilterControl ctl, string ctlName)
        {
            ctl.SetControlName(ctlName);
            ctl.BaseKey = QualifiedName;
            FilterControls.Add(ctl);
        }
        public override void SetWhereCriterion(string nodeTemplate, JcWhereCriterionDataType dataType)
        {
            foreach (JcFilterControl ctl in this.FilterControls)
            {
                ctl.SetWhereCriterion(nodeTemplate, dataType);
            }
        }
        public override string FieldPrefix
        {
            get
            {
                return base.FieldPrefix;
            }
            set
            {
                base.FieldPrefix = value;
                foreach (JcFilterControl ctl in this.FilterControls)
                {
                    ctl.FieldPrefix = value;
                }
            }
        }
        public virtual void SetWhereCriteria()
        {
            string prefix = FieldPrefix;
            SetWhereCriteria(prefix);
        }
        /// <summary>
        /// Empty in the base; subclasses build their criteria here, and the parameterless overload
        /// passes FieldPrefix.
        /// </summary>
        public virtual void SetWhereCriteria(string prefix)
        {
        }
        public override void SetToolTipText(string text)
        {
            foreach (JcFilterControl ctl in this.FilterControls)
            {
                ctl.SetToolTipText(text);
            }
        }
        /// <summary>
        /// Does nothing while the composite is inactive, and leaves locked children untouched.
        /// </summary>
        public override void Clear()
        {
            if (this.Active)
            {
                foreach (JcFilterControl ctl in this.FilterControls)
                {
                    if (!ctl.Locked)
                    {
                        ctl.Clear();
                    }
                }
            }
        }
        private void JcFilterControlArray_Load(object sender, EventArgs e)
        {

        }
    }

} 
