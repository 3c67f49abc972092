namespace Android.Runtime
{
}
