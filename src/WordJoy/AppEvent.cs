/*
 * Event subclass that carries one typed payload, param; Clone makes a new event with the same name
 * and param.
 */
namespace WordJoy
{
    public class AppEvent<T> : Event 
    {
        public AppEvent(string name, T param = default(T)) : base(name, null)
        {
            this.param = param;
        }
        public T param { get; protected set; }

        public AppEvent<T> Clone()
        {
           return new AppEvent<T>(name, param);
        }
    }
}
