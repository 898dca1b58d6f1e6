/*
 * Defines a read-only set of theme graphics in which every member is a get-only property returning
 * an Image, except one returning an Icon, so a consumer can draw with any implementation without
 * knowing where its bitmaps come from. Many images come in families that share a base name with
 * suffixes such as Disabled, MouseOver, Pressed, Small, Medium or Large, so callers can pick the
 * variant that matches a control's state or size.
 */
using System.Drawing;

namespace SyteVia.Common.Windows.ThemePack
{
	public interface IImageTheme
	{
		/// <summary>
		/// The Disabled and MouseOver members here pair with a base image of the same name, for
		/// example PCICardSmall with PCICardSmallDisabled and PCICardSmallMouseOver.
		/// </summary>
		Image DownloadsDisabled								{ get; }
		Image Downloads										{ get; }
		Image PCICardViewDisabled     						{ get; }
		Image PCICardSmallMouseOver							{ get; }
		Image PCICardSmallDisabled							{ get; }
		Image PCICardSmall									{ get; }
		Image PCICardAddDisabled     						{ get; }
		Image NavigateRight2Disabled     					{ get; }
		Image PCICardView     								{ get; }
		Image NewsDisabled     								{ get; }
		Image HelpEarthDisabled     						{ get; }
		Image PCICardAddMouseOver     						{ get; }
		Image PCICardAdd     								{ get; }
		Image HelpEarth     								{ get; }
		Image DownloadSmallMouseOver     					{ get; }
		Image DownloadSmallDisabled	 						{ get; }
		Image DownloadSmall	 								{ get; }
		Image DiskBlueLargeDisabled							{ get; }
		Image InformationLargeDisabled						{ get; }
		Image LockOpen										{ get; }
		Image VistaMediumDisabled							{ get; }
		Image VistaMediumMouseOver							{ get; }
		Image VistaMedium									{ get; }
		Image GearMouseOver									{ get; }
		/// <summary>
		/// The Pressed members complete the NextNoText and ScanNowNoText sets, but only
		/// ScanNowNoText also has a Disabled form.
		/// </summary>
		Image NextNoTextPressed								{ get; }
		Image ScanNowNoTextPressed							{ get; }
		Image HomeMouseOver									{ get; }
		Image NextNoText									{ get; }
		Image ScanNowNoText 								{ get; }
		Image Gear				 							{ get; }
		Image HelpEarthMouseOver    						{ get; }
		Image BadDisabled       							{ get; }
		Image ScanNowNoTextDisabled							{ get; }
		Image Earth				  							{ get; }
		Image EarthConnection       						{ get; }
		Image CPU				    						{ get; }
		Image EarthLocation     							{ get; }
		Image HomeDisabled      							{ get; }
		Image WorkstationDisabled       					{ get; }
		Image GearDisabled				  					{ get; }
		Image FirstAidLarge     							{ get; }
		Image RegistrationKeyMouseOver      				{ get; }
		Image News				  							{ get; }
		Image RegistrationKeyDisabled     					{ get; }
		Image RegistrationKey      							{ get; }
		Image RegistrationKeyMedium				  			{ get; }
		Image Oscillograph       							{ get; }
		Image Information				  					{ get; }
		Image DiskBlueInformation      						{ get; }
		Image DocumentEdit				  					{ get; }
		Image AmbulanceDisabled				  				{ get; }
		Image NavigateDown2 				  				{ get; }
		Image DiskBlueLarge				  					{ get; }
		Image DiskBlueInformationLarge     					{ get; }
		Image NavigateRight2 				  				{ get; }
		Image LogoDisabled     								{ get; }
		Image NavigateUp2				  					{ get; }
		Image Safe											{ get; }
		Image SafeInto										{ get; }
						

		Image Warning       								{ get; }
		Image WorkplaceLarge  								{ get; }
		Image DocumentText 									{ get; }
		Image DocumentError				  					{ get; }
		Image DocumentOK				  					{ get; }
		Image DiskGreenInformation				  			{ get; }
		Image DiskGreenInformationLarge     				{ get; }
		Image PCICard		     								{ get; }

	
		/// <summary>
		/// Icon is the only member typed System.Drawing.Icon rather than Image.
		/// </summary>
		Icon Icon           								{ get; }
		Image Splash										{ get; }
		Image Logo											{ get; }
		Image LogoSmall     								{ get; }
		Image VistaLogo
							{ get;}
		Image Ambulance  									{ get; }
		Image BadMedium     								{ get; }
		Image GoodMedium    								{ get; }
		Image WarningLarge  								{ get; }

		/// <summary>
		/// Good, Bad and Warning also come in Medium or Large sizes, and GoodLarge and BadLarge
		/// follow just below.
		/// </summary>
		Image InformationLarge					    { get; }
		Image Good          								{ get; }
		Image Bad           								{ get; }
		Image GoodLarge     								{ get; }
		Image BadLarge      								{ get; }

		Image Home											{ get; }

		Image Download										{ get;}
		Image DownloadCheck									{ get; }
		
		/// <summary>
		/// The Download64 group repeats the Download and DownloadCheck pairing, and both Download64
		/// and Download64Check also have a Large form.
		/// </summary>
		Image Download64									{ get; }
		Image Download64CheckLarge							{ get;}
		Image Download64Check								{ get; }

		Image Download64Large							{ get; }

		Image DownloadCheckLarge							{ get; }

		Image UserLock										{ get; }
		Image UserMessage									{ get; }
		Image UserNew										{ get; }

		Image Question										{ get; }
		/// <summary>
		/// The four traffic light members give green, off, red and yellow as separate images.
		/// </summary>
		Image TrafficLightGreen								{ get; }
		Image TrafficLightOff								{ get; }
		Image TrafficLightRed								{ get; }
		Image TrafficLightYellow							{ get; }
		Image Workplace										{ get; }
		Image Workstation									{ get; }
		Image Lightbulb										{ get; }
		Image Books											{ get; }
		Image BoxSoftware									{ get; }
		Image Holmes										{ get; }
		Image KnowledgeBase									{ get; }
		/// <summary>
		/// PseudoDriverImage closes the list, and like every member it must be supplied by an
		/// implementation.
		/// </summary>
		Image PseudoDriverImage								{ get; }


	}

}
