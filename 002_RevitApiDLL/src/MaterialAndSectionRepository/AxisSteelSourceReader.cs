namespace RevitApiDLL.MaterialAndSectionRepository
{
}
