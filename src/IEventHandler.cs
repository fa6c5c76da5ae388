/// <summary>
/// Handlers receive IBaseEvent objects through OnEvent and expose a settable IsEnabled flag.
/// </summary>
public interface IEventHandler {
	bool	IsEnabled	{ get; set; }
	void	OnEvent( IBaseEvent evt );
}
