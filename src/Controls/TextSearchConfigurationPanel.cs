/*
 * Turns a pattern typed by the user and a match-case option into a Predicate<string> for filtering
 * texts. The combo box lists every SearchMethod value, and the Show properties hide or show the
 * method and match-case controls. Each read of ConditionCheckFunction builds a fresh wildcard
 * predicate from the current text box and checkbox, so a caller has to read it again after an edit
 * to see the new pattern. Edits of the text box are passed on through PatternTextChanged.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    /// <summary>
    /// The ways a search pattern can be read.
    /// </summary>
    public enum SearchMethod
    {
        /// <summary>
        /// '*' stands for any text, '?' for any single character; the whole text must match.
        /// </summary>
        Wildcards
    }

    /// <summary>
    /// Panel to enter a search pattern with its options; hands out the pattern as a condition on
    /// texts.
    /// </summary>
    internal class TextSearchConfigurationPanel : UserControl
    {
        private Label patternLabel;
        private TextBox patternTextBox;
        private CheckBox matchCaseCheckBox;
        private Label methodLabel;
        private ComboBox methodComboBox;
        private bool showAlgorithmConfiguration = true;
        private bool showMatchCase = true;

        /// <summary>
        /// Raised when the pattern text changes.
        /// </summary>
        public event EventHandler PatternTextChanged;

        public TextSearchConfigurationPanel()
        {
            InitializeComponent();
            // The items are boxed SearchMethod values, which is what the cast in
            // SelectedSearchMethod expects; selecting index 0 means that getter never unboxes a
            // null item.
            foreach (object method in Enum.GetValues(typeof(SearchMethod)))
            {
                this.methodComboBox.Items.Add(method);
            }
            this.methodComboBox.SelectedIndex = 0;
        }

        public string PatternText
        {
            get { return this.patternTextBox.Text; }
            set { this.patternTextBox.Text = value; }
        }

        public SearchMethod SelectedSearchMethod
        {
            get { return (SearchMethod)this.methodComboBox.SelectedItem; }
            set { this.methodComboBox.SelectedItem = value; }
        }

        public bool ShowAlgorithmConfiguration
        {
            get { return this.showAlgorithmConfiguration; }
            set
            {
                // The value is kept in a field because a control's Visible getter also returns
                // false while its parent is hidden, so it cannot report the setting reliably.
                this.showAlgorithmConfiguration = value;
                this.methodLabel.Visible = value;
                this.methodComboBox.Visible = value;
            }
        }

        public bool ShowMatchCase
        {
            get { return this.showMatchCase; }
            set
            {
                this.showMatchCase = value;
                this.matchCaseCheckBox.Visible = value;
            }
        }

        /// <summary>
        /// The current pattern and options as a condition; later edits do not change it.
        /// </summary>
        public Predicate<string> ConditionCheckFunction
        {
            // The pattern and checkbox are read now and compiled into the returned predicate, so
            // it keeps working after the panel changes or is disposed.
            get { return GetWildcardsConditionCheckFunction(PatternText, this.matchCaseCheckBox.Checked); }
        }

        /// <summary>
        /// Condition that holds for a text matching the whole wildcard pattern, for example "Fr*_?"
        /// holds for "Frame_1" but not for "MyFrame_1".
        /// </summary>
        public static Predicate<string> GetWildcardsConditionCheckFunction(string pattern, bool matchCase)
        {
            // Escaping first makes every other character literal, and only the escaped star and
            // question mark become regex wildcards. For example, "Fr*_?" escapes to "Fr\*_\?" and
            // becomes "^Fr.*_.$".
            string expression = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            // Singleline lets '.' match line breaks as well, so '*' and '?' accept any character.
            Regex regex = new Regex(expression, RegexOptions.Singleline | (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase));
            // A null text yields false instead of reaching IsMatch, which would throw.
            return text => text != null && regex.IsMatch(text);
        }

        private void patternTextBox_TextChanged(object sender, EventArgs e)
        {
            if (PatternTextChanged != null)
            {
                PatternTextChanged(this, e);
            }
        }

        private void InitializeComponent()
        {
            this.patternLabel = new Label();
            this.patternTextBox = new TextBox();
            this.matchCaseCheckBox = new CheckBox();
            this.methodLabel = new Label();
            this.methodComboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // patternLabel
            // 
            this.patternLabel.AutoSize = true;
            this.patternLabel.Location = new System.Drawing.Point(5, 5);
            this.patternLabel.Name = "patternLabel";
            this.patternLabel.Text = "Name pattern (* and ? allowed):";
            // 
            // patternTextBox
            // 
            this.patternTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.patternTextBox.Location = new System.Drawing.Point(8, 21);
            this.patternTextBox.Name = "patternTextBox";
            this.patternTextBox.Size = new System.Drawing.Size(230, 20);
            this.patternTextBox.TabIndex = 0;
            this.patternTextBox.TextChanged += new EventHandler(this.patternTextBox_TextChanged);
            // 
            // matchCaseCheckBox
            // 
            this.matchCaseCheckBox.AutoSize = true;
            this.matchCaseCheckBox.Location = new System.Drawing.Point(8, 47);
            this.matchCaseCheckBox.Name = "matchCaseCheckBox";
            this.matchCaseCheckBox.TabIndex = 1;
            this.matchCaseCheckBox.Text = "Match case";
            // 
            // methodLabel
            // 
            this.methodLabel.AutoSize = true;
            this.methodLabel.Location = new System.Drawing.Point(100, 49);
            this.methodLabel.Name = "methodLabel";
            this.methodLabel.Text = "Use:";
            // 
            // methodComboBox
            // 
            this.methodComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.methodComboBox.Location = new System.Drawing.Point(135, 45);
            this.methodComboBox.Name = "methodComboBox";
            this.methodComboBox.Size = new System.Drawing.Size(103, 21);
            this.methodComboBox.TabIndex = 2;
            // 
            // TextSearchConfigurationPanel
            // 
            this.Controls.Add(this.patternLabel);
            this.Controls.Add(this.patternTextBox);
            this.Controls.Add(this.matchCaseCheckBox);
            this.Controls.Add(this.methodLabel);
            this.Controls.Add(this.methodComboBox);
            this.Name = "TextSearchConfigurationPanel";
            this.Size = new System.Drawing.Size(246, 72);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
