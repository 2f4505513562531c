// Stand-in for Xamarin.Essentials Permissions: the phone's answers are set by the phone host.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Runtime permissions. What the phone (and its user, when asked) answers for each permission
    /// is set by the phone host in <see cref="Statuses"/>; a permission not listed is granted.
    /// </summary>
    public static class Permissions
    {
        /// <summary>
        /// Set by the phone host: the status of a permission type (e.g. typeof(Permissions.Camera)).
        /// A request returns the same status, as a user who answers that way.
        /// </summary>
        public static ConcurrentDictionary<Type, PermissionStatus> Statuses { get; } = new ConcurrentDictionary<Type, PermissionStatus>();

        /// <summary>
        /// The current status of the permission.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();

        /// <summary>
        /// Asks for the permission and returns the answer.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new() => new TPermission().RequestAsync();

        internal static PermissionStatus StatusOf(Type permission) =>
            Statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Granted;

        /// <summary>
        /// A permission the app can check and request.
        /// </summary>
        public abstract class BasePermission
        {
            /// <summary>
            /// The current status of this permission.
            /// </summary>
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(StatusOf(GetType()));

            /// <summary>
            /// Asks for this permission and returns the answer.
            /// </summary>
            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(StatusOf(GetType()));
        }

        /// <summary>
        /// Use of the camera.
        /// </summary>
        public class Camera : BasePermission
        {
        }

        /// <summary>
        /// Location while the app is in use.
        /// </summary>
        public class LocationWhenInUse : BasePermission
        {
        }
    }

    /// <summary>
    /// Status of a permission.
    /// </summary>
    public enum PermissionStatus
    {
        /// <summary>Not known.</summary>
        Unknown,

        /// <summary>The user said no.</summary>
        Denied,

        /// <summary>The user said yes.</summary>
        Granted
    }

    /// <summary>
    /// Thrown when a feature is used without its permission.
    /// </summary>
    public class PermissionException : UnauthorizedAccessException
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public PermissionException(string message)
            : base(message)
        {
        }
    }
}
