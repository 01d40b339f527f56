using System;
using Infragistics.Portable.Components;
using Infragistics.Portable.Runtime;

namespace Infragistics.Controls.Barcodes
{
	/// <summary>
    /// Represents a MaxiCode barcode. Use XamMaxiCodeBarcode class to create MaxiCode barcodes.
    /// </summary>
	[WFWidget("UltraMaxiCodeBarcode", IsLicensed = true)]
	internal class XamMaxiCodeBarcode : XamBarcode
	{
		#region Members

        private const string ModulesPanelName = "ModulesPanel";

        // The algorithm used to generate MaxiCode symbols and scan results
        private MaxiCodeAlgorithm _maxiCodeAlgorithm;

        // The error correction level depending on the Mode property
		private MaxiCodeErrorCorrectionLevel errorCorrectionLevel;

        // The MaxiCode elements on the design surface
 		private MaxiCodeModulesPanel _modulesPanel;

        // Indicates whether the MaxiCode symbol is generated
        private bool _isSymbolGenerated = true;

        #endregion Members

        #region Base Overrides

        #region CreateExternalObject

        internal override Win.DataVisualization.BarcodeBase CreateExternalObject()
        {
            return new Win.DataVisualization.UltraMaxiCodeBarcode(this);
        }

        #endregion //CreateExternalObject

        
        #endregion Base Overrides

		#region Constructor
        
        /// <summary>
        /// Initializes a new instance of <see cref="XamMaxiCodeBarcode"/> class.
        /// </summary>
		public XamMaxiCodeBarcode()
		{
			this.DefaultStyleKey = typeof( XamMaxiCodeBarcode );

            // ArrangeBarcode returns early while this panel is null, so calls made before this
            // line draw nothing.
            this.ModulesPanel = new MaxiCodeModulesPanel() { Barcode = this };
		}

		#endregion //Constructor

        #region Properties

        #region Internal Properties

        /// <summary>
        /// Gets the MaxiCode barcode view
        /// </summary>
        internal XamMaxiCodeBarcodeView MaxiCodeBarcodeView { get; set; }

        /// <summary>
        /// Gets the algorithm used to generate MaxiCode symbols and scan results.
        /// </summary>
        private MaxiCodeAlgorithm MaxiCodeAlgorithm
        {
            get
            {
                // Created on first use with this control's SRP, then kept for the instance's
                // lifetime.
                if (this._maxiCodeAlgorithm == null)
                {
                    this._maxiCodeAlgorithm = new MaxiCodeAlgorithm(this.SRP);
                }
                return _maxiCodeAlgorithm;
            }
        }

        /// <summary>
        /// Gets or sets the Wrap Panel that contains the MaxiCode elements
        /// </summary>
        internal MaxiCodeModulesPanel ModulesPanel
        {
            get { return _modulesPanel; }
            set { _modulesPanel = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value that indicates whether the MaxiCode symbol is generated.
        /// </summary>
        internal bool IsSymbolGenerated
        {
            get { return _isSymbolGenerated; }
            set { _isSymbolGenerated = value; }
        }
        
        #endregion Internal Properties

        #region Mode

        #region Property

        /// <summary>
        /// Identifies the <see cref="Mode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode",
            typeof(ModeIndicator), typeof(XamMaxiCodeBarcode),
            new PropertyMetadata(ModeIndicator.Mode4, OnModeChanged));

        /// <summary>
        /// Gets or sets the mode, which determines how the symbol data should be interpreted.
        /// </summary>
        /// <remarks>
        /// The default value is <see cref="ModeIndicator.Mode4"/>.
        /// </remarks>
        [WFWidgetCategory("Data")]
        public ModeIndicator Mode
        {
            get { return (ModeIndicator)this.GetValue(ModeProperty); }
            set { this.SetValue(ModeProperty, value); }
        }
        /// <summary>
        /// OnModeChanged is a static method called when the <see cref="Mode"/> property value changes. 
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> upon which the <see cref="DependencyProperty"/> changed.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> containing event data related to the change.</param>
        private static void OnModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamMaxiCodeBarcode)d).OnModeChanged((ModeIndicator)e.OldValue, (ModeIndicator)e.NewValue);
        }

        /// <summary>
        /// This instance method is called when the Mode property value changes.
        /// </summary>
        /// <param name="oldValue">The old value of the Mode property.</param>
        /// <param name="newValue">The new value of the Mode property.</param>
        private void OnModeChanged(ModeIndicator oldValue, ModeIndicator newValue)
        {
            // Order matters: ArrangeBarcode passes errorCorrectionLevel to the encoder, so the
            // level is updated first.
            this.CalculateErrorCorrectionLevel();
            this.ArrangeBarcode();
        }

        #endregion //Property
        #endregion //Mode

        #region PostalCode

        #region Property

        /// <summary>
        /// Identifies the <see cref="PostalCode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PostalCodeProperty = DependencyProperty.Register("PostalCode",
            typeof(string), typeof(XamMaxiCodeBarcode),
            new PropertyMetadata(string.Empty, OnPostalCodeChanged));

        /// <summary>
        /// Gets or sets a value that specifies the postal code of a shipping address. A numeric postal code can be a maximum of  nine decimal digits in length, and an alphanumeric postal code can be a maximum of six characters in length.
        /// </summary>
        [WFWidgetCategory("Data")]
        public string PostalCode
        {
            get { return (string)this.GetValue(PostalCodeProperty); }
            set { this.SetValue(PostalCodeProperty, value); }
        }
        /// <summary>
        /// OnPostalCodeChanged is a static method called when the <see cref="PostalCode"/> property value changes. 
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> upon which the <see cref="DependencyProperty"/> changed.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> containing event data related to the change.</param>
        private static void OnPostalCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamMaxiCodeBarcode)d).OnPostalCodeChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// This instance method is called when the PostalCode property value changes.
        /// </summary>
        /// <param name="oldValue">The old value of the PostalCode property.</param>
        /// <param name="newValue">The new value of the PostalCode property.</param>
        private void OnPostalCodeChanged(string oldValue, string newValue)
        {
            // The new value stays set, but the previous symbol is kept and an error is reported.
            // ValidateParameters checks the value again before the next generation.
            if (!this.IsPostalCodeValid(newValue))
            {
                Exception ex = new ArgumentException(string.Format(CultureInfoHelper.CultureToUse, SRP.GetString("InvalidPostalCode")));
                this.ErrorMessage(ex);
                return;
            }
            
            this.ArrangeBarcode();
        }

        #endregion //Property
        #endregion //PostalCode

        #region ServiceClass

        #region Property

        /// <summary>
        /// Identifies the <see cref="ServiceClass"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ServiceClassProperty = DependencyProperty.Register("ServiceClass",
            typeof(int), typeof(XamMaxiCodeBarcode),
            new PropertyMetadata(0, OnServiceClassChanged));

        /// <summary>
        /// Gets or sets a numeric value between 0 and 999 service class designator. If Mode is Mode2, the first digit indicates 
        /// a United States domestic shipment, and the second and third digits indicate the class of service. If Mode is Mode3, the first digit indicates a Before Australia Post (BAP) domestic item, and the second and third digits indicate the class of service. This value is ignored if mode is Mode4 or Mode5.
        /// </summary>
        [WFWidgetCategory("Data")]
        public int ServiceClass
        {
            get { return (int)this.GetValue(ServiceClassProperty); }
            set { this.SetValue(ServiceClassProperty, value); }
        }
        /// <summary>
        /// OnServiceClassChanged is a static method called when the <see cref="ServiceClass"/> property value changes. 
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> upon which the <see cref="DependencyProperty"/> changed.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> containing event data related to the change.</param>
        private static void OnServiceClassChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamMaxiCodeBarcode)d).OnServiceClassChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// This instance method is called when the ServiceClass property value changes.
        /// </summary>
        /// <param name="oldValue">The old value of the ServiceClass property.</param>
        /// <param name="newValue">The new value of the ServiceClass property.</param>
        private void OnServiceClassChanged(int oldValue, int newValue)
        {
            if (!this.IsServiceClassValid(newValue))
            {
                // The message receives the property name and the bounds 0 and 999.
                Exception ex = new ArgumentException(string.Format(CultureInfoHelper.CultureToUse, SRP.GetString("InvalidPropertyValue"), "ServiceClass", 0.ToString(CultureInfoHelper.CultureToUse), 999.ToString(CultureInfoHelper.CultureToUse)));
                this.ErrorMessage(ex);
                return;
            }
            
            this.ArrangeBarcode();
        }

        #endregion //Property
        #endregion //ServiceClass

        #region Country

        #region Property

        /// <summary>
        /// Identifies the <see cref="Country"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CountryProperty = DependencyProperty.Register("Country",
            typeof(int), typeof(XamMaxiCodeBarcode),
            new PropertyMetadata(0, OnCountryChanged));

        /// <summary>
        /// Gets or sets a numeric value between 0 and 999 indicating an ISO 3166 country code or a postal code.
        /// </summary>
        /// <remarks>
        /// If Mode is Mode2 or Mode3, a postal code can be provided via the PostalCode property. The value of this property is ignored in both Mode4 and Mode5.
        /// </remarks>
        [WFWidgetCategory("Data")]
        public int Country
        {
            get { return (int)this.GetValue(CountryProperty); }
            set { this.SetValue(CountryProperty, value); }
        }
        /// <summary>
        /// OnCountryChanged is a static method called when the <see cref="Country"/> property value changes. 
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> upon which the <see cref="DependencyProperty"/> changed.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> containing event data related to the change.</param>
        private static void OnCountryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamMaxiCodeBarcode)d).OnCountryChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// This instance method is called when the Country property value changes.
        /// </summary>
        /// <param name="oldValue">The old value of the Country property.</param>
        /// <param name="newValue">The new value of the Country property.</param>
        private void OnCountryChanged(int oldValue, int newValue)
        {
            // Same pattern as ServiceClass: report the error and keep the current symbol. Validity
            // depends on the current Mode.
            if (!this.IsCountryValid(newValue))
            {
                Exception ex = new ArgumentException(string.Format(CultureInfoHelper.CultureToUse, SRP.GetString("InvalidPropertyValue"), "Country", 0.ToString(CultureInfoHelper.CultureToUse), 999.ToString(CultureInfoHelper.CultureToUse)));
                this.ErrorMessage(ex);
                return;
            }
            this.ArrangeBarcode();
        }

        #endregion //Property
        #endregion //Country

        #region NumberOfSymbols

        #region Property

        /// <summary>
        /// Identifies the <see cref="NumberOfSymbols"/> dependency property.
        /// </summary>
        private static readonly DependencyProperty NumberOfSymbolsProperty = DependencyProperty.Register("NumberOfSymbols",
            typeof(int), typeof(XamMaxiCodeBarcode), 
            new PropertyMetadata(1, OnNumberOfSymbolsChanged));

        /// <summary>
        /// Gets or sets a numeric value between 1 and 8 indicating how many symbols are in the structured append series of which the symbol is a member.
        /// </summary>
        private int NumberOfSymbols
        {
            get { return (int)this.GetValue(NumberOfSymbolsProperty); }
            set { this.SetValue(NumberOfSymbolsProperty, value); }
        }

        /// <summary>
        /// OnNumberOfSymbolsChanged is a static method called when the <see cref="NumberOfSymbols"/> property value changes. 
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> upon which the <see cref="DependencyProperty"/> changed.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> containing event data related to the change.</param>
        private static void OnNumberOfSymbolsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Clamped to 1..8. Writing the clamped value raises this callback again with an
            // in-range value.
            int value = int.Parse(e.NewValue.ToString(), CultureInfoHelper.CultureToUse);
            if (value < 1)
            {
                d.SetValue(e.Property, 1);
            }
            else if (value > 8)
            {
                d.SetValue(e.Property, 8);
            }
            ((XamMaxiCodeBarcode)d).OnNumberOfSymbolsChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// This instance method is called when the NumberOfSymbols property value changes.
        /// </summary>
        /// <param name="oldValue">The old value of the NumberOfSymbols property.</param>
        /// <param name="newValue">The new value of the NumberOfSymbols property.</param>
        private void OnNumberOfSymbolsChanged(int oldValue, int newValue)
        {
        }

        #endregion //Property
        #endregion //NumberOfSymbols

        #region SymbolPosition

        #region Property

        /// <summary>
        /// Identifies the <see cref="SymbolPosition"/> dependency property.
        /// </summary>
        private static readonly DependencyProperty SymbolPositionProperty = DependencyProperty.Register("SymbolPosition",
            typeof(int), typeof(XamMaxiCodeBarcode), 
            new PropertyMetadata(1, OnSymbolPositionChanged));

        /// <summary>
        /// Gets or sets a numeric value between 1 and 8 specifying the position of the symbol in the structured append series of which the symbol is a member.
        /// </summary>
        private int SymbolPosition
        {
            get { return (int)this.GetValue(SymbolPositionProperty); }
            set { this.SetValue(SymbolPositionProperty, value); }
        }

        /// <summary>
        /// OnSymbolPositionChanged is a static method called when the <see cref="SymbolPosition"/> property value changes. 
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> upon which the <see cref="DependencyProperty"/> changed.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> containing event data related to the change.</param>
        private static void OnSymbolPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Clamped to 1..8 in the same way as NumberOfSymbols. The SetValue call re-enters this
            // callback.
            int value = int.Parse(e.NewValue.ToString(), CultureInfoHelper.CultureToUse);
            if (value < 1)
            {
                d.SetValue(e.Property, 1);
            }
            else if (value > 8)
            {
                d.SetValue(e.Property, 8);
            }
            ((XamMaxiCodeBarcode)d).OnSymbolPositionChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// This instance method is called when the SymbolPosition property value changes.
        /// </summary>
        /// <param name="oldValue">The old value of the SymbolPosition property.</param>
        /// <param name="newValue">The new value of the SymbolPosition property.</param>
        private void OnSymbolPositionChanged(int oldValue, int newValue)
        {
        }

        #endregion //Property
        #endregion //SymbolPosition

        #endregion //Properties
        
        #region Base Overrides

        #region ValidateData

        /// <summary>
        /// Returns a value indicating whether the given data correspond to the format of this barcode.
        /// <see cref="XamBarcode.ValidateData"/> 
        /// </summary>
        /// <param name="data">String to evaluate.</param>
        /// <returns>True if the data correspond to the format of this barcode, false if not.</returns>
        protected override bool ValidateData(string data)
        {
            //Only the valid Character set can be encoded in a MaxiCode Symbols so check its validity if there is any data
            bool isCharValid = true;
            // Null or empty data skips the character check, leaving that case to the base
            // validation.
            if (!string.IsNullOrEmpty(data))
            {
                isCharValid = BarcodeAlgorithm.AreCharsValid(data, MaxiCodeAlgorithm.ValidMaxiCodeCharSet);
            }
            return base.ValidateData(data) && isCharValid;
        }

        #endregion //ValidateData

        #region ValidateParameters

        /// <summary>
        /// Returns a value indicating whether the parameters are valid. Used when generating a barcode. 
        /// <see cref="XamBarcode.ValidateParameters"/>  
        /// </summary>
        /// <returns>True if the parameters correspond to the format of this barcode, false if not.</returns>
        protected override bool ValidateParameters()
        {
            // Country, service class and postal code are all judged against the current Mode.
            return base.ValidateParameters() && this.IsCountryValid(this.Country) && this.IsServiceClassValid(this.ServiceClass) && this.IsPostalCodeValid(this.PostalCode);
        }

        #endregion //ValidateParameters

        #region ArrangeBarcode

        /// <summary>
        /// Regenerates the modules from Data and the Mode-dependent parameters, then measures and
        /// arranges the view.
        /// </summary>
        protected internal override void ArrangeBarcode()
        {
            // Nothing can be built before the constructor assigns the panel.
            if (this.ModulesPanel == null)
            {
                //If the design-time control elements are not applied yet than return.
                return;
            }

            base.ArrangeBarcode();

            //If the Barcode is not valid than clear current symbol properties, MaxiCodeBarcodeView property must
            //be set before ArrangeBarcode is called to ensure that the vew is not null
            if (!this.IsValid)
            {
                // Invalid data must not leave the previous symbol's modules on screen.
                this.ClearSymbolProperties();
            }

            //If the Barcode is not valid or a symbol is currently being generated, 
            //update the painting but don't regenerate the symbol.
            if (!this.IsValid || !this.IsSymbolGenerated)
            {
                // MaxiCodeBarcodeView is assigned in OnViewCreated and must be set by this point.
                // While IsSymbolGenerated is false, a nested call only repaints and does not start
                // a second generation.
                this.MaxiCodeBarcodeView.MeasureBarcodeGrid();
                this.View.ArrangeComplete();
                return;
            }

            //Clear all data from previous symbol generation.
            this.IsSymbolGenerated = false;
            // Without this clear, the new modules would be added after the old ones in the same
            // collection.
            this.ClearSymbolProperties();

            try
            {
                //Generate the data to encode the symbol
                byte[] encodingData = this.MaxiCodeAlgorithm.GenerateEncodingData(this.Data, this.Mode, this.errorCorrectionLevel, this.PostalCode, this.ServiceClass, this.Country);

                //Create Modules on the BarcodeView element to represent the symbol generated.
                if (encodingData != null)
                {
                    // A null result leaves the panel empty.
                    this.CreateModules(encodingData);
                }
            }
            catch (ArgumentException ex)
            {
                // An ArgumentException from the encoder is shown as an error, and execution
                // continues so the flag below is still reset.
                base.ErrorMessage(ex);
            }
            // Reset after success or a reported error, so the next change can regenerate.
            this.IsSymbolGenerated = true;
            this.MaxiCodeBarcodeView.MeasureBarcodeGrid();
            this.View.ArrangeComplete();
        }
        #endregion //ArrangeBarcode
        
        #region GetDesignTimeFakeData

        /// <summary>
        /// Gets demo data used to display a fake barcode at design time.
        /// </summary>
        protected override string GetDesignTimeFakeData()
        {
            return "MaxiCode";
        }

        #endregion //GetDesignTimeFakeData

        #region CreateView

        /// <summary>
        /// Creates the view for this barcode.
        /// </summary>
        /// <returns>The view.</returns>
        internal override XamBarcodeView CreateView()
        {
            return new XamMaxiCodeBarcodeView(this);
        }

        #endregion // CreateView

        #region OnViewCreated

        /// <summary>
        /// Called after the view for this barcode is created. This implementation initializes fields based on the created view.
        /// </summary>
        /// <param name="view">The view that was created.</param>
        internal override void OnViewCreated(XamBarcodeView view)
        {
            // Base initialisation runs first. The cast holds because CreateView always returns an
            // XamMaxiCodeBarcodeView.
            base.OnViewCreated(view);
            //Get a reference to the XamMaxiCodeBarcodeView instnace to make layout changes once the symbol has been generated
            this.MaxiCodeBarcodeView = (XamMaxiCodeBarcodeView)view;
        }

        #endregion //OnViewCreated

        #endregion //Base Overrides

        #region Methods

        /// <summary>
        /// Clears both the encoder's state and the drawn modules so the next generation starts
        /// empty.
        /// </summary>
        private void ClearSymbolProperties()
        {
            this.MaxiCodeAlgorithm.ClearProperties();
            this.ModulesPanel.Modules.Clear();
        }

        /// <summary>
        /// Calculates the error correction level depending on the properties "Mode"
        /// </summary>
        private void CalculateErrorCorrectionLevel()
        {
            // Mode5 uses the enhanced level; every other mode uses the standard level.
            this.errorCorrectionLevel = this.Mode == ModeIndicator.Mode5 ? MaxiCodeErrorCorrectionLevel.Enhanced : MaxiCodeErrorCorrectionLevel.Standard;
        }

        /// <summary>
        /// Creates the modules for the wrap panel based on the Data passed as parameter.
        /// </summary>
        /// <param name="data">Array of bytes containing data used for MaxiCode generation.</param>
        private void CreateModules(byte[] data)
        {
            bool rowEven = true;
            // 33 rows. rowEven starts true, so rows 0, 2, 4… have 30 columns and odd rows stop at
            // 29.
            for (int row = 0; row < 33; row++)
            {
                for (int column = 0; column < 30; column++)
                {
                    if (!rowEven && column == 29)
                    {
                        break;
                    }

                    // ModulesSequence is indexed [column][row]. -1 marks a module that is always
                    // dark, 0 a module never drawn, and a positive value a 1-based bit number into
                    // data with six bits per byte.
                    if (MaxiCodeAlgorithm.ModulesSequence[column][row] == -1)
                    {
                        this.AddModule(row, column);
                    }
                    else if (MaxiCodeAlgorithm.ModulesSequence[column][row] > 0)
                    {
                        //Get the bit position on the byte array
                        int s = (int)Math.Floor((MaxiCodeAlgorithm.ModulesSequence[column][row] - 1) / 6d);
                        //Get the position of the bit on the "data" byte
                        int b = MaxiCodeAlgorithm.ModulesSequence[column][row] - (s * 6);

                        //Calculate the value of the bit on the data
                        byte position = 0;
                        // b is always 1..6, and bit b maps to mask 2^(6 − b). Only the low six
                        // bits of each byte are read.
                        switch (b)
                        {
                            case 1:
                                position = 32; //2^5
                                break;
                            case 2:
                                position = 16; //2^4
                                break;
                            case 3:
                                position = 8; //2^3
                                break;
                            case 4:
                                position = 4; //2^2
                                break;
                            case 5:
                                position = 2; //2^1
                                break;
                            case 6:
                                position = 1; //2^0
                                break;
                        }

                        //Compare the bit
                        if ((data[s] & position) > 0)
                        {
                            this.AddModule(row, column);
                        }
                    }
                }
                rowEven = !rowEven;
            }
        }

        /// <summary>
        /// Creates a module and adds it to the wrap panel modules collection.
        /// </summary>
        /// <param name="row">The row where the module belongs.</param>
        /// <param name="column">The column where the module belongs.</param>
        private void AddModule(int row, int column)
        {
            // A module records only its grid row and column.
            Module module = new Module() { Row = row, Column = column };
            this.ModulesPanel.Modules.Add(module);
        }

        /// <summary>
        /// Indicates whether the data serviceClass is a valid value depending on the property "Mode"
        /// </summary>
        /// <param name="serviceClass">The value to tests.</param>
        /// <returns><c>True</c> if the value is valid; otherwise, <c>False</c>.</returns>
        private bool IsServiceClassValid(int serviceClass)
        {
            return MaxiCodeAlgorithm.IsServiceClassValid(serviceClass, this.Mode);
        }

        /// <summary>
        /// Indicates whether the data country is a valid depending on the property "Mode"
        /// </summary>        
        /// <param name="country">The value to tests.</param>        
        /// <returns><c>True</c> if the value is valid; otherwise, <c>False</c>.</returns>
        private bool IsCountryValid(int country)
        {
            return MaxiCodeAlgorithm.IsCountryValid(country, this.Mode);
        }

        /// <summary>
        /// Indicates whether the data postalCode is a valid value depending on the property "Mode"
        /// </summary>
        /// <param name="postalCode">The vaue to tests.</param>
        /// <returns><c>True</c> if the value is valid; otherwise, <c>False</c>.</returns>
        private bool IsPostalCodeValid(string postalCode)
        {
            // An empty postal code in Mode2 or Mode3 is accepted whenever no generation is
            // running. During generation it is accepted only if the encoder does not report
            // IsUpsCarrierPrefixUsed.
            if (string.IsNullOrEmpty(postalCode))
            {
                // We typically don't want to validate an empty postal code but in the case of 2 or 3 we use it
                // to indicate that it should use the ups carrier prefix - that may not be set until the code is generated
                // so we don't want to flag that as an error. we should only bet 21 or 32 ewhen we try to generate which will
                // occur when we call ValidateParameters again.
                if (this.Mode == ModeIndicator.Mode2 || this.Mode == ModeIndicator.Mode3)
                {
                    return this.IsSymbolGenerated || !this.MaxiCodeAlgorithm.IsUpsCarrierPrefixUsed;
                }
            }

            // Non-empty codes, and empty codes in other modes, are checked by the encoder's rules
            // for the current Mode.
            return MaxiCodeAlgorithm.IsPostalCodeValid(postalCode, this.Mode);
        }

        #endregion
	}
}
