// Stand-in for the car controller's settings: one shared instance holding the steering choice.
public class RCC_Settings {

	static RCC_Settings instance;

	public static RCC_Settings Instance {
		get {
			if (instance == null) {
				instance = new RCC_Settings ();
			}
			return instance;
		}
	}

	public bool useSteeringWheelForSteering;
	public bool useAccelerometerForSteering;
}
