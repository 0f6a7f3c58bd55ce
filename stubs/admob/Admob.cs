// Stands in for the AdMob plug-in (package admob), an ad service that is not on this machine.
// Controller1 only holds an Admob field; nothing shows an ad.
namespace admob {
	public class Admob { }
}
