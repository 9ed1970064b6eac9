namespace InstaShare.Services
{
    public interface IStorageService
    {
        string getTargetPath();
    }
}
