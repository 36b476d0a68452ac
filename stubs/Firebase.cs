// Stand-in for the Firebase SDK (a Google service that can't be reached here): its dependencies are
// always there, so the check answers Available at once.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
