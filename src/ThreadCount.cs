/** Number of threads to use for calculations.
 *
 * Using multithreading can be very good for performance on multi core systems.
 * All path calculations can be done in separate threads without stopping the
 * game logic in the main Unity thread. However, using multithreading will also
 * add more overhead since the threads need to be synchronized (for example some
 * callbacks that need to be executed by the main Unity thread). Also,
 * multithreading can be slower when the path requests are few since the other
 * threads do not yield back until some number of paths has to be calculated.
 */
public enum ThreadCount {
	
	/** Automatically decide number of threads to use.
	 * This will use the highest reported number of threads.
	 * If no cores are detected, it will create 1 thread which behaves as if #None had been chosen.
	 *
	 * When choosing this variant, the number of processors and number of threads per processor will
	 * be taken into account. It will create 1 thread for each 2 logical cores if the logical cores are hyperthreading,
	 * otherwise 1 thread per logical core where logical cores means (\a Environment.ProcessorCount). This value will never
	 * be greater than the \a Environment.ProcessorCount.\n
	 *
	 * Here is a table of a few common unity-supported CPUs with corresponding number of
	 * threads:
	 * x86 - 2 Core (With Hyperthreading) i3, i5 (Non-Unity supported i7, i5 Quad, i7 Quad) - 2 Threads
	 * x64 - 2 Core i5 - 2 Threads
	 * x64 - 4 Core (With Hyperthreading) i7 - 4 Threads
	 * x64 - 8 Core (With Hyperthreading) Apple Mac Pro - 7 Threads (Env.ProcessorCount-1)
	 *
	 * When using certain build target flags, the threads are automatically decreased with 2, you
	 * might want to override this choice if you have more than 4 cores if that is the case:\n
	 * \li UNITY_METRO_API
	 * \li UNITY_WEBPLAYER
	 * \li UNITY_PS3
	 * \li UNITY_360
	 * \li UNITY_WIIU
	 * \li UNITY_WEBGL
	 *
	 * This value depends on the \a Environment.ProcessorCount property.
	 *
	 * \note Number of threads will never exceed 8 in the editor (heuristic, may be subject to change), choose
	 * a higher number and recompile the game if you explicitly want more threads.
	 */
	AutomaticLowLoad = -1,
	
	/** Automatically decide number of threads to use.
	 * This will use the highest reported number of threads.
	 * If no cores are detected, it will create 1 thread which behaves as if #None had been chosen.
	 *
	 * When choosing this variant, the number of processors and number of threads per processor will
	 * be taken into account. It will create 1 thread for each 2 logical cores if the logical cores are hyperthreading,
	 * otherwise 1 thread per logical core where logical cores means (\a Environment.ProcessorCount). This value will never
	 * be greater than the \a Environment.ProcessorCount.\n
	 *
	 * Here is a table of a few common unity-supported CPUs with corresponding number of
	 * threads:
	 * x86 - 2 Core (With Hyperthreading) i3, i5 (Non-Unity supported i7, i5 Quad, i7 Quad) - 3 Threads
	 * x64 - 2 Core i5 - 3 Threads
	 * x64 - 4 Core (With Hyperthreading) i7 - 5 Threads
	 * x64 - 8 Core (With Hyperthreading) Apple Mac Pro - 7 Threads (Env.ProcessorCount-1)
	 *
	 * Compared to the other automatic option (which uses Env.ProcessorCount-1 threads almost always),
	 * this option will use more threads on CPUs with 4 or more logical cores. In some cases this can be
	 * faster (such as when you are creating a lot of paths at the same time) but in most cases it
	 * will actually be slower when only using 4 cores or less because the Unity Thread will have to
	 * take care of more threads. This option shouldn't really be used on core-1 cpus (which basically
	 * only exists on some mobile targets).
	 *
	 * When using certain build target flags, the threads are automatically decreased with 2, you
	 * might want to override this choice if you have more than 4 cores if that is the case:\n
	 * \li UNITY_METRO_API
	 * \li UNITY_WEBPLAYER
	 * \li UNITY_PS3
	 * \li UNITY_360
	 * \li UNITY_WIIU
	 * \li UNITY_WEBGL
	 *
	 * This value depends on the \a Environment.ProcessorCount property.
	 *
	 * \note Number of threads will never exceed 8 in the editor (heuristic, may be subject to change), choose
	 * a higher number and recompile the game if you explicitly want more threads.
	 */
	AutomaticHighLoad = -2,
	
	/** Calculate paths asynchronously in the same Unity thread.
	  * No extra threads will be created.
	  */
	None = 0,
	
	/** Use 1 extra thread for pathfinding calculations.
	 */
	One = 1,
	
	/** Use 2 extra threads for pathfinding calculations.
	 */
	Two = 2,
	
	/** Use 3 extra threads for pathfinding calculations.
	 */
	Three = 3,
	
	/** Use 4 extra threads for pathfinding calculations.
	 */
	Four = 4,
	
	/** Use 5 extra threads for pathfinding calculations.
	 */
	Five = 5,
	
	/** Use 6 extra threads for pathfinding calculations.
	 */
	Six = 6,
	
	/** Use 7 extra threads for pathfinding calculations.
	 * This should be enough to calculate any number of paths in parallel without
	 * making the pathfinding threads compete for CPU time with the Unity thread.
	 */
	Seven = 7,
	
	/** Use 8 extra threads for pathfinding calculations.
	 * \note This will never be faster than using only 7 threads, it will
	 * most likely be slower unless a very high paths-per-second value
	 * is used.
	 * \note Number of threads will never exceed 8 in the editor (heuristic, may be subject to change), choose
	 * a higher number and recompile the game if you explicitly want more threads.
	 */
	Eight = 8
}
