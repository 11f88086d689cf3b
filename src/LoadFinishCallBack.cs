using UnityEngine;

/* LoadFinishCallBack - 加载回调
 */
public delegate void LoadFinishCallBack(Object asset);
