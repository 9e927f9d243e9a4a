namespace LORRIRIA.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PrintingRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PrintingRes() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::MTControls.CustomResourceManager("LORRIRIA.Properties.PrintingRes", typeof(PrintingRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string A3Extra {
            get {
                return ResourceManager.GetString("A3Extra", resourceCulture);
            }
        }
        
        internal static string A3Plus {
            get {
                return ResourceManager.GetString("A3Plus", resourceCulture);
            }
        }
        
        internal static string A3Rotated {
            get {
                return ResourceManager.GetString("A3Rotated", resourceCulture);
            }
        }
        
        internal static string A4Extra {
            get {
                return ResourceManager.GetString("A4Extra", resourceCulture);
            }
        }
        
        internal static string A4Plus {
            get {
                return ResourceManager.GetString("A4Plus", resourceCulture);
            }
        }
        
        internal static string A4Rotated {
            get {
                return ResourceManager.GetString("A4Rotated", resourceCulture);
            }
        }
        
        internal static string A5Extra {
            get {
                return ResourceManager.GetString("A5Extra", resourceCulture);
            }
        }
        
        internal static string A5Rotated {
            get {
                return ResourceManager.GetString("A5Rotated", resourceCulture);
            }
        }
        
        internal static string A6Rotated {
            get {
                return ResourceManager.GetString("A6Rotated", resourceCulture);
            }
        }
        
        internal static string ActualSize {
            get {
                return ResourceManager.GetString("ActualSize", resourceCulture);
            }
        }
        
        internal static string ActualSizeDesc {
            get {
                return ResourceManager.GetString("ActualSizeDesc", resourceCulture);
            }
        }
        
        internal static string ArchitectureASheet {
            get {
                return ResourceManager.GetString("ArchitectureASheet", resourceCulture);
            }
        }
        
        internal static string ArchitectureBSheet {
            get {
                return ResourceManager.GetString("ArchitectureBSheet", resourceCulture);
            }
        }
        
        internal static string ArchitectureCSheet {
            get {
                return ResourceManager.GetString("ArchitectureCSheet", resourceCulture);
            }
        }
        
        internal static string ArchitectureDSheet {
            get {
                return ResourceManager.GetString("ArchitectureDSheet", resourceCulture);
            }
        }
        
        internal static string ArchitectureESheet {
            get {
                return ResourceManager.GetString("ArchitectureESheet", resourceCulture);
            }
        }
        
        internal static string B4Envelope {
            get {
                return ResourceManager.GetString("B4Envelope", resourceCulture);
            }
        }
        
        internal static string B5Envelope {
            get {
                return ResourceManager.GetString("B5Envelope", resourceCulture);
            }
        }
        
        internal static string B5Extra {
            get {
                return ResourceManager.GetString("B5Extra", resourceCulture);
            }
        }
        
        internal static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", resourceCulture);
            }
        }
        
        internal static string BusinessCard {
            get {
                return ResourceManager.GetString("BusinessCard", resourceCulture);
            }
        }
        
        internal static string C3Envelope {
            get {
                return ResourceManager.GetString("C3Envelope", resourceCulture);
            }
        }
        
        internal static string C4Envelope {
            get {
                return ResourceManager.GetString("C4Envelope", resourceCulture);
            }
        }
        
        internal static string C5Envelope {
            get {
                return ResourceManager.GetString("C5Envelope", resourceCulture);
            }
        }
        
        internal static string C6C5Envelope {
            get {
                return ResourceManager.GetString("C6C5Envelope", resourceCulture);
            }
        }
        
        internal static string C6Envelope {
            get {
                return ResourceManager.GetString("C6Envelope", resourceCulture);
            }
        }
        
        internal static string Chou3Envelope {
            get {
                return ResourceManager.GetString("Chou3Envelope", resourceCulture);
            }
        }
        
        internal static string Chou3EnvelopeRotated {
            get {
                return ResourceManager.GetString("Chou3EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string Chou4Envelope {
            get {
                return ResourceManager.GetString("Chou4Envelope", resourceCulture);
            }
        }
        
        internal static string Chou4EnvelopeRotated {
            get {
                return ResourceManager.GetString("Chou4EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string ClosePreview {
            get {
                return ResourceManager.GetString("ClosePreview", resourceCulture);
            }
        }
        
        internal static string CreditCard {
            get {
                return ResourceManager.GetString("CreditCard", resourceCulture);
            }
        }
        
        internal static string CSheet {
            get {
                return ResourceManager.GetString("CSheet", resourceCulture);
            }
        }
        
        internal static string CustomMargin {
            get {
                return ResourceManager.GetString("CustomMargin", resourceCulture);
            }
        }
        
        internal static string DisplayLegend {
            get {
                return ResourceManager.GetString("DisplayLegend", resourceCulture);
            }
        }
        
        internal static string DLEnvelope {
            get {
                return ResourceManager.GetString("DLEnvelope", resourceCulture);
            }
        }
        
        internal static string DLEnvelopeRotated {
            get {
                return ResourceManager.GetString("DLEnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string DoubleHagakiPostcard {
            get {
                return ResourceManager.GetString("DoubleHagakiPostcard", resourceCulture);
            }
        }
        
        internal static string DoubleHagakiPostcardRotated {
            get {
                return ResourceManager.GetString("DoubleHagakiPostcardRotated", resourceCulture);
            }
        }
        
        internal static string DSheet {
            get {
                return ResourceManager.GetString("DSheet", resourceCulture);
            }
        }
        
        internal static string ESheet {
            get {
                return ResourceManager.GetString("ESheet", resourceCulture);
            }
        }
        
        internal static string Executive {
            get {
                return ResourceManager.GetString("Executive", resourceCulture);
            }
        }
        
        internal static string Folio {
            get {
                return ResourceManager.GetString("Folio", resourceCulture);
            }
        }
        
        internal static string GermanLegalFanfold {
            get {
                return ResourceManager.GetString("GermanLegalFanfold", resourceCulture);
            }
        }
        
        internal static string GermanStandardFanfold {
            get {
                return ResourceManager.GetString("GermanStandardFanfold", resourceCulture);
            }
        }
        
        internal static string HagakiPostcard {
            get {
                return ResourceManager.GetString("HagakiPostcard", resourceCulture);
            }
        }
        
        internal static string HagakiPostcardRotated {
            get {
                return ResourceManager.GetString("HagakiPostcardRotated", resourceCulture);
            }
        }
        
        internal static string Inch12WideRoll {
            get {
                return ResourceManager.GetString("Inch12WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch15WideRoll {
            get {
                return ResourceManager.GetString("Inch15WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch18WideRoll {
            get {
                return ResourceManager.GetString("Inch18WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch22WideRoll {
            get {
                return ResourceManager.GetString("Inch22WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch24WideRoll {
            get {
                return ResourceManager.GetString("Inch24WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch30WideRoll {
            get {
                return ResourceManager.GetString("Inch30WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch36WideRoll {
            get {
                return ResourceManager.GetString("Inch36WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch4WideRoll {
            get {
                return ResourceManager.GetString("Inch4WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch54WideRoll {
            get {
                return ResourceManager.GetString("Inch54WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch6WideRoll {
            get {
                return ResourceManager.GetString("Inch6WideRoll", resourceCulture);
            }
        }
        
        internal static string Inch8WideRoll {
            get {
                return ResourceManager.GetString("Inch8WideRoll", resourceCulture);
            }
        }
        
        internal static string InviteEnvelope {
            get {
                return ResourceManager.GetString("InviteEnvelope", resourceCulture);
            }
        }
        
        internal static string ItalianEnvelope {
            get {
                return ResourceManager.GetString("ItalianEnvelope", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB0 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB0", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB1 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB1", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB10 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB10", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB2 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB2", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB3 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB3", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB4 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB4", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB4Rotated {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB4Rotated", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB5 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB5", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB5Rotated {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB5Rotated", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB6 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB6", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB6Rotated {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB6Rotated", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB7 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB7", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB8 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB8", resourceCulture);
            }
        }
        
        internal static string JapaneseIndustrialStandardB9 {
            get {
                return ResourceManager.GetString("JapaneseIndustrialStandardB9", resourceCulture);
            }
        }
        
        internal static string Kaku2Envelope {
            get {
                return ResourceManager.GetString("Kaku2Envelope", resourceCulture);
            }
        }
        
        internal static string Kaku2EnvelopeRotated {
            get {
                return ResourceManager.GetString("Kaku2EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string Kaku3Envelope {
            get {
                return ResourceManager.GetString("Kaku3Envelope", resourceCulture);
            }
        }
        
        internal static string Kaku3EnvelopeRotated {
            get {
                return ResourceManager.GetString("Kaku3EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string Landscape {
            get {
                return ResourceManager.GetString("Landscape", resourceCulture);
            }
        }
        
        internal static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        internal static string Legal {
            get {
                return ResourceManager.GetString("Legal", resourceCulture);
            }
        }
        
        internal static string LegalExtra {
            get {
                return ResourceManager.GetString("LegalExtra", resourceCulture);
            }
        }
        
        internal static string Letter {
            get {
                return ResourceManager.GetString("Letter", resourceCulture);
            }
        }
        
        internal static string LetterExtra {
            get {
                return ResourceManager.GetString("LetterExtra", resourceCulture);
            }
        }
        
        internal static string LetterPlus {
            get {
                return ResourceManager.GetString("LetterPlus", resourceCulture);
            }
        }
        
        internal static string LetterRotated {
            get {
                return ResourceManager.GetString("LetterRotated", resourceCulture);
            }
        }
        
        internal static string LPhoto {
            get {
                return ResourceManager.GetString("LPhoto", resourceCulture);
            }
        }
        
        internal static string Margins {
            get {
                return ResourceManager.GetString("Margins", resourceCulture);
            }
        }
        
        internal static string MarginsColon {
            get {
                return ResourceManager.GetString("MarginsColon", resourceCulture);
            }
        }
        
        internal static string Moderate {
            get {
                return ResourceManager.GetString("Moderate", resourceCulture);
            }
        }
        
        internal static string MonarchEnvelope {
            get {
                return ResourceManager.GetString("MonarchEnvelope", resourceCulture);
            }
        }
        
        internal static string Narrow {
            get {
                return ResourceManager.GetString("Narrow", resourceCulture);
            }
        }
        
        internal static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        internal static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        internal static string Num10Envelope {
            get {
                return ResourceManager.GetString("Num10Envelope", resourceCulture);
            }
        }
        
        internal static string Num10EnvelopeRotated {
            get {
                return ResourceManager.GetString("Num10EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string Num11Envelope {
            get {
                return ResourceManager.GetString("Num11Envelope", resourceCulture);
            }
        }
        
        internal static string Num12Envelope {
            get {
                return ResourceManager.GetString("Num12Envelope", resourceCulture);
            }
        }
        
        internal static string Num14Envelope {
            get {
                return ResourceManager.GetString("Num14Envelope", resourceCulture);
            }
        }
        
        internal static string Num9Envelope {
            get {
                return ResourceManager.GetString("Num9Envelope", resourceCulture);
            }
        }
        
        internal static string Orientation {
            get {
                return ResourceManager.GetString("Orientation", resourceCulture);
            }
        }
        
        internal static string OrientationColon {
            get {
                return ResourceManager.GetString("OrientationColon", resourceCulture);
            }
        }
        
        internal static string PageNumFormat {
            get {
                return ResourceManager.GetString("PageNumFormat", resourceCulture);
            }
        }
        
        internal static string PageNumFormatExtended {
            get {
                return ResourceManager.GetString("PageNumFormatExtended", resourceCulture);
            }
        }
        
        internal static string PageSetup {
            get {
                return ResourceManager.GetString("PageSetup", resourceCulture);
            }
        }
        
        internal static string PageSize {
            get {
                return ResourceManager.GetString("PageSize", resourceCulture);
            }
        }
        
        internal static string PageSizeColon {
            get {
                return ResourceManager.GetString("PageSizeColon", resourceCulture);
            }
        }
        
        internal static string PageWidth {
            get {
                return ResourceManager.GetString("PageWidth", resourceCulture);
            }
        }
        
        internal static string PageWidthDesc {
            get {
                return ResourceManager.GetString("PageWidthDesc", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChina16K {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChina16K", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChina16KRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChina16KRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChina32K {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChina32K", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChina32KBig {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChina32KBig", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChina32KRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChina32KRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum10Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum10Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum10EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum10EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum1Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum1Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum1EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum1EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum2Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum2Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum2EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum2EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum3Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum3Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum3EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum3EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum4Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum4Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum4EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum4EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum5Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum5Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum5EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum5EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum6Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum6Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum6EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum6EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum7Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum7Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum7EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum7EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum8Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum8Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum8EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum8EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum9Envelope {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum9Envelope", resourceCulture);
            }
        }
        
        internal static string PeoplesRepublicOfChinaNum9EnvelopeRotated {
            get {
                return ResourceManager.GetString("PeoplesRepublicOfChinaNum9EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string PersonalEnvelope {
            get {
                return ResourceManager.GetString("PersonalEnvelope", resourceCulture);
            }
        }
        
        internal static string Portrait {
            get {
                return ResourceManager.GetString("Portrait", resourceCulture);
            }
        }
        
        internal static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        internal static string PreviousSettingsRestored {
            get {
                return ResourceManager.GetString("PreviousSettingsRestored", resourceCulture);
            }
        }
        
        internal static string PrintPreview {
            get {
                return ResourceManager.GetString("PrintPreview", resourceCulture);
            }
        }
        
        internal static string QuadrupleHagakiPostcard {
            get {
                return ResourceManager.GetString("QuadrupleHagakiPostcard", resourceCulture);
            }
        }
        
        internal static string Quarto {
            get {
                return ResourceManager.GetString("Quarto", resourceCulture);
            }
        }
        
        internal static string ReportCouldNotBePrinted {
            get {
                return ResourceManager.GetString("ReportCouldNotBePrinted", resourceCulture);
            }
        }
        
        internal static string ReportCouldNotBePrintedErrorFormat {
            get {
                return ResourceManager.GetString("ReportCouldNotBePrintedErrorFormat", resourceCulture);
            }
        }
        
        internal static string ReportPropertiesCouldNotBePrintedErrorFormat {
            get {
                return ResourceManager.GetString("ReportPropertiesCouldNotBePrintedErrorFormat", resourceCulture);
            }
        }
        
        internal static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        internal static string SetCustomMargin {
            get {
                return ResourceManager.GetString("SetCustomMargin", resourceCulture);
            }
        }
        
        internal static string SetCustomMarginDot {
            get {
                return ResourceManager.GetString("SetCustomMarginDot", resourceCulture);
            }
        }
        
        internal static string Statement {
            get {
                return ResourceManager.GetString("Statement", resourceCulture);
            }
        }
        
        internal static string SuperA {
            get {
                return ResourceManager.GetString("SuperA", resourceCulture);
            }
        }
        
        internal static string SuperB {
            get {
                return ResourceManager.GetString("SuperB", resourceCulture);
            }
        }
        
        internal static string Tabloid {
            get {
                return ResourceManager.GetString("Tabloid", resourceCulture);
            }
        }
        
        internal static string TabloidExtra {
            get {
                return ResourceManager.GetString("TabloidExtra", resourceCulture);
            }
        }
        
        internal static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }
        
        internal static string TwoLPhoto {
            get {
                return ResourceManager.GetString("TwoLPhoto", resourceCulture);
            }
        }
        
        internal static string TwoPages {
            get {
                return ResourceManager.GetString("TwoPages", resourceCulture);
            }
        }
        
        internal static string TwoPagesDesc {
            get {
                return ResourceManager.GetString("TwoPagesDesc", resourceCulture);
            }
        }
        
        internal static string UnableToLoadPrintPreviewColon {
            get {
                return ResourceManager.GetString("UnableToLoadPrintPreviewColon", resourceCulture);
            }
        }
        
        internal static string UnknownPaperSize {
            get {
                return ResourceManager.GetString("UnknownPaperSize", resourceCulture);
            }
        }
        
        internal static string WholePage {
            get {
                return ResourceManager.GetString("WholePage", resourceCulture);
            }
        }
        
        internal static string WholePageDesc {
            get {
                return ResourceManager.GetString("WholePageDesc", resourceCulture);
            }
        }
        
        internal static string Wide {
            get {
                return ResourceManager.GetString("Wide", resourceCulture);
            }
        }
        
        internal static string You1Envelope {
            get {
                return ResourceManager.GetString("You1Envelope", resourceCulture);
            }
        }
        
        internal static string You2Envelope {
            get {
                return ResourceManager.GetString("You2Envelope", resourceCulture);
            }
        }
        
        internal static string You3Envelope {
            get {
                return ResourceManager.GetString("You3Envelope", resourceCulture);
            }
        }
        
        internal static string You4Envelope {
            get {
                return ResourceManager.GetString("You4Envelope", resourceCulture);
            }
        }
        
        internal static string You4EnvelopeRotated {
            get {
                return ResourceManager.GetString("You4EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string You6Envelope {
            get {
                return ResourceManager.GetString("You6Envelope", resourceCulture);
            }
        }
        
        internal static string You6EnvelopeRotated {
            get {
                return ResourceManager.GetString("You6EnvelopeRotated", resourceCulture);
            }
        }
        
        internal static string Zoom {
            get {
                return ResourceManager.GetString("Zoom", resourceCulture);
            }
        }
        
        internal static string ZoomIn {
            get {
                return ResourceManager.GetString("ZoomIn", resourceCulture);
            }
        }
        
        internal static string ZoomOut {
            get {
                return ResourceManager.GetString("ZoomOut", resourceCulture);
            }
        }
    }
}
