/*
 * Fills a Xamarin.Forms resource dictionary with named colors for Styles/Colors.xaml. The
 * constructor's InitializeComponent hands off to runtime XAML loading when a resource loader or
 * XAML file provider can supply that file; otherwise it builds each Color directly and adds it
 * under its key.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace __XamlGeneratedCode__
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Styles/Colors.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class __Type610300419f3749ef909d3312f80dbd40 : global::Xamarin.Forms.ResourceDictionary
    {
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		public __Type610300419f3749ef909d3312f80dbd40()
		{
			InitializeComponent ();	
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent()
		{
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled && global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor (new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {AssemblyName = typeof(__Type610300419f3749ef909d3312f80dbd40).GetTypeInfo ().Assembly.GetName(), ResourcePath = "Styles/Colors.xaml", Instance = this})) {
				__InitComponentRuntime();
				return;
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider.Invoke (GetType ()) != null)) {
				__InitComponentRuntime();
				return;
			}
			var almostWhite = (object)new global::Xamarin.Forms.Color(0.96470588445663452, 0.96470588445663452, 0.96470588445663452, 1.0000000000000000);
			var almostWhiteSecond = (object)new global::Xamarin.Forms.Color(0.94117647409439087, 0.94117647409439087, 0.94117647409439087, 1.0000000000000000);
			var greenBackground = (object)new global::Xamarin.Forms.Color(0.0000000000000000, 0.61568629741668701, 0.52156865596771240, 1.0000000000000000);
			var blueBackground = (object)new global::Xamarin.Forms.Color(0.20784313976764679, 0.26666668057441711, 0.34509804844856262, 1.0000000000000000);
			var greyBackground = (object)new global::Xamarin.Forms.Color(0.18823529779911041, 0.25098040699958801, 0.33333334326744080, 1.0000000000000000);
			var lightGreyBackground = (object)new global::Xamarin.Forms.Color(0.36078432202339172, 0.41960784792900085, 0.50196081399917603, 1.0000000000000000);
			var whiteBackground = (object)new global::Xamarin.Forms.Color(1.0000000000000000, 1.0000000000000000, 1.0000000000000000, 1.0000000000000000);
			var mainDarkBackground = (object)new global::Xamarin.Forms.Color(0.12549020349979401, 0.18431372940540314, 0.26274511218070984, 1.0000000000000000);
			var feedbackOk = (object)new global::Xamarin.Forms.Color(0.15294118225574493, 0.67843139171600342, 0.29019609093666077, 1.0000000000000000);
			var feedbackWarning = (object)new global::Xamarin.Forms.Color(0.98823529481887817, 0.93333333730697632, 0.12941177189350128, 1.0000000000000000);
			var darkBlueBackground = (object)new global::Xamarin.Forms.Color(0.098039217293262482, 0.14901961386203766, 0.21960784494876862, 1.0000000000000000);
			var tipTextColor = (object)new global::Xamarin.Forms.Color(0.76470589637756348, 0.79215687513351440, 0.82745099067687988, 1.0000000000000000);
			var active = (object)new global::Xamarin.Forms.Color(0.0000000000000000, 0.61568629741668701, 0.52156865596771240, 1.0000000000000000);
			var error = (object)new global::Xamarin.Forms.Color(0.67450982332229614, 0.14509804546833038, 0.098039217293262482, 1.0000000000000000);
			var lightGrey = (object)new global::Xamarin.Forms.Color(0.36078432202339172, 0.41960784792900085, 0.50196081399917603, 1.0000000000000000);
			var lightGreen = (object)new global::Xamarin.Forms.Color(0.23529411852359772, 0.84313726425170898, 0.53725492954254150, 1.0000000000000000);
			var lightRed = (object)new global::Xamarin.Forms.Color(1.0000000000000000, 0.41176471114158630, 0.36078432202339172, 1.0000000000000000);
			var lightGrayTextColor = (object)new global::Xamarin.Forms.Color(0.66274511814117432, 0.72156864404678345, 0.80000001192092896, 1.0000000000000000);
			var darkInactiveColor = (object)new global::Xamarin.Forms.Color(0.16470588743686676, 0.20784313976764679, 0.26666668057441711, 1.0000000000000000);
			var settingSubHeadingGray = (object)new global::Xamarin.Forms.Color(0.48235294222831726, 0.58039218187332153, 0.70980393886566162, 1.0000000000000000);
			var endClassHintBackgroundPhn = (object)new global::Xamarin.Forms.Color(0.16078431904315948, 0.22352941334247589, 0.30980393290519714, 1.0000000000000000);
			var endClassHintBackgroundTab = (object)new global::Xamarin.Forms.Color(0.1882352977991104, 0.24705882370471954, 0.32549020648002625, 1.0000000000000000);
			var errorAlmostRed = (object)new global::Xamarin.Forms.Color(0.78823530673980713, 0.16862745583057404, 0.23921568691730499, 1.0000000000000000);
			var greenOverlay = (object)new global::Xamarin.Forms.Color(0.78431373834609985, 0.90196079015731812, 0.8078431487083435, 1.0000000000000000);
			var textAlmostBlack = (object)new global::Xamarin.Forms.Color(0.34901961684226990, 0.34901961684226990, 0.34901961684226990, 1.0000000000000000);
			var darkGrayText = (object)new global::Xamarin.Forms.Color(0.46274510025978088, 0.46274510025978088, 0.46274510025978088, 1.0000000000000000);
			var learnerBackground = (object)new global::Xamarin.Forms.Color(0.97647058963775635, 0.97647058963775635, 0.97647058963775635, 1.0000000000000000);
			var digitalManikinGreenBorderColor = (object)new global::Xamarin.Forms.Color(0.25490197539329529, 0.61568629741668701, 0.33333334326744080, 1.0000000000000000);
			var digitalManikinOrangeBorderColor = (object)new global::Xamarin.Forms.Color(0.91372549533843994, 0.44313725829124451, 0.086274512112140656, 1.0000000000000000);
			var digitalManikinBlackTextColor = (object)new global::Xamarin.Forms.Color(0.12156862765550613, 0.12156862765550613, 0.12156862765550613, 1.0000000000000000);
			var fewCompressionLabel = (object)new global::Xamarin.Forms.Color(0.40000000596046448, 0.40000000596046448, 0.40000000596046448, 1.0000000000000000);
			var noCameraBackground = (object)new global::Xamarin.Forms.Color(0.30196079611778259, 0.30196079611778259, 0.30196079611778259, 1.0000000000000000);
			var selectManikinGreen = (object)new global::Xamarin.Forms.Color(0.14509804546833038, 0.51372551918029785, 0.49411764740943909, 1.0000000000000000);
			var darkGrayBackground = (object)new global::Xamarin.Forms.Color(0.30196079611778259, 0.30196079611778259, 0.30196079611778259, 1.0000000000000000);
			var blackOverlay = (object)new global::Xamarin.Forms.Color(0.0000000000000000, 0.0000000000000000, 0.0000000000000000, 0.50196081399917603);
			var buttonTextColor = (object)new global::Xamarin.Forms.Color(0.14509804546833038, 0.51372551918029785, 0.49411764740943909, 1.0000000000000000);
			var whiteText = (object)new global::Xamarin.Forms.Color(1.0000000000000000, 1.0000000000000000, 1.0000000000000000, 1.0000000000000000);
			var feedbackHintResultPage = (object)new global::Xamarin.Forms.Color(0.12156862765550613, 0.12156862765550613, 0.12156862765550613, 1.0000000000000000);
			var orangeBorderColor = (object)new global::Xamarin.Forms.Color(0.91372549533843994, 0.44313725829124451, 0.086274512112140656, 1.0000000000000000);
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(this, new global::System.Uri("Styles/Colors.xaml" + ";assembly=QCPRClassroom", global::System.UriKind.RelativeOrAbsolute), 4, 2);
			var __nameScope = new global::Xamarin.Forms.Internals.NameScope();
			this.Add("AlmostWhite", almostWhite);
			this.Add("AlmostWhiteSecond", almostWhiteSecond);
			this.Add("GreenBackground", greenBackground);
			this.Add("BlueBackground", blueBackground);
			this.Add("GreyBackground", greyBackground);
			this.Add("LightGreyBackground", lightGreyBackground);
			this.Add("WhiteBackground", whiteBackground);
			this.Add("MainDarkBackground", mainDarkBackground);
			this.Add("FeedbackOK", feedbackOk);
			this.Add("FeedbackWarning", feedbackWarning);
			this.Add("DarkBlueBackground", darkBlueBackground);
			this.Add("TipTextColor", tipTextColor);
			this.Add("Active", active);
			this.Add("Error", error);
			this.Add("LightGrey", lightGrey);
			this.Add("LightGreen", lightGreen);
			this.Add("LightRed", lightRed);
			this.Add("LightGrayTextColor", lightGrayTextColor);
			this.Add("DarkInactiveColor", darkInactiveColor);
			this.Add("SettingSubHeadingGray", settingSubHeadingGray);
			this.Add("EndClassHintBackgroundPhn", endClassHintBackgroundPhn);
			this.Add("EndClassHintBackgroundTab", endClassHintBackgroundTab);
			this.Add("ErrorAlmostRed", errorAlmostRed);
			this.Add("GreenOverlay", greenOverlay);
			this.Add("TextAlmostBlack", textAlmostBlack);
			this.Add("DarkGrayText", darkGrayText);
			this.Add("LearnerBackground", learnerBackground);
			this.Add("DigitalManikinGreenBorderColor", digitalManikinGreenBorderColor);
			this.Add("DigitalManikinOrangeBorderColor", digitalManikinOrangeBorderColor);
			this.Add("DigitalManikinBlackTextColor", digitalManikinBlackTextColor);
			this.Add("FewCompressionLabel", fewCompressionLabel);
			this.Add("NoCameraBackground", noCameraBackground);
			this.Add("SelectManikinGreen", selectManikinGreen);
			this.Add("DarkGrayBackground", darkGrayBackground);
			this.Add("BlackOverlay", blackOverlay);
			this.Add("ButtonTextColor", buttonTextColor);
			this.Add("WhiteText", whiteText);
			this.Add("FeedbackHintResultPage", feedbackHintResultPage);
			this.Add("OrangeBorderColor", orangeBorderColor);
		}

        private void __InitComponentRuntime()
        {
            // Parses the XAML at runtime, replacing the directly built colors; a duplicate key
            // would make Add throw.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(__Type610300419f3749ef909d3312f80dbd40));
        }
    }
}
