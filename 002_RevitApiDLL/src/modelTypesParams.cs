namespace RevitApiDLL
{
}
