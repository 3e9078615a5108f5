using System;

namespace T3Models{
	/// <summary>
	/// The origin of a lesson's text.
	/// </summary>
	public enum LessonMode {
		UserDefined,
		MachineGenerated,
		TutorLessons	
	}


    public enum GenerationBase
    {
        Slowest,
        LeastAccurate,
        Random,
        LeastEntered
    }
}
