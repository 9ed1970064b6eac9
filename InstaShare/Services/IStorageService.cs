/*
 * Asynchronously yields a path string; StorageService implements it for Global.
 */
using System.Threading.Tasks;

namespace InstaShare.Services
{
    public interface IStorageService
    {
        Task<string> getTargetPath();
    }
}
