// Stand-in for Mono.Android, which only an Android build has: it declares the Android.App namespace
// that GoalsPage.Droid.cs imports, and no type.
namespace Android.App
{
}
