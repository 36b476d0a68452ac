/*
 * Starts Firebase's async dependency check and fix when the object wakes, and logs an error if the
 * result is anything but Available. Start and Update do nothing.
 */
using UnityEngine;
using Firebase;

public class FireBase : MonoBehaviour
{
    void Awake() 
    {
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus != Firebase.DependencyStatus.Available) {
                Debug.LogError(System.String.Format(
                "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                
            }
        });
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
