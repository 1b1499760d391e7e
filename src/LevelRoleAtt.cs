using LY;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
