namespace UnityReusables.ScriptableObjects.Events {
    public interface IEventListenerComponent {
        /// <summary>
        /// Fills the list of the registered events that this listener is listening to.
        /// </summary>
        void QueryRegistry();
    }
}
