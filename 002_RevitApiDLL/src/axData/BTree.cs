namespace axData
{
}
