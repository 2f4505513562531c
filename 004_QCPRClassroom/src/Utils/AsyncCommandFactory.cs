using System;
using System.Threading.Tasks;
using Prism.Commands;

namespace QCPRClassroom.Utils
{
    public static class AsyncCommandFactory
    {
        /// <summary>
        ///   Returns a new <see cref = "DelegateCommand" /> using an asynchronous <see cref = "Task" />.
        /// </summary>
        /// <param name = "action">The function to execute. </param>      
        /// <returns>An instance of <see cref = "DelegateCommand" />.</returns>
        public static DelegateCommand Create(Func<Task> action)
        {
            // The returned Task is discarded, so exceptions from the async action are not observed
            // by the command.
            return new DelegateCommand(() => action());
        }

        /// <summary>
        ///   Returns a new <see cref = "DelegateCommand" /> using an asynchronous <see cref = "Task" />.
        /// </summary>
        /// <param name = "action">The function to execute. </param>
        /// <param name = "canExecuteMethod">Determines if the command can execute. </param>
        /// <returns>An instance of <see cref = "DelegateCommand" />.</returns>
        public static DelegateCommand Create(Func<Task> action, Func<bool> canExecuteMethod)
        {
            return new DelegateCommand(() => action(), canExecuteMethod);
        }

        /// <summary>
        ///   Returns a new <see cref = "DelegateCommand" /> using an asynchronous <see cref = "Task" />.
        /// </summary>
        /// <param name = "action">The function to execute. </param>
        /// <returns>An instance of <see cref = "DelegateCommand" />.</returns>
        public static DelegateCommand<T> Create<T>(Func<T, Task> action)
        {
            return new DelegateCommand<T>(o => action(o));
        }

        /// <summary>
        ///   Returns a new <see cref = "DelegateCommand" /> using an asynchronous <see cref = "Task" />.
        /// </summary>
        /// <param name = "action">The function to execute. </param>
        /// <param name = "canExecuteMethod">Determines if the command can execute. </param>
        /// <returns>An instance of <see cref = "DelegateCommand" />.</returns>
        public static DelegateCommand<T> Create<T>(Func<T, Task> action, Func<T, bool> canExecuteMethod)
        {
            return new DelegateCommand<T>(o => action(o), canExecuteMethod);
        }
    }
}
