/*
 * Shows a folder browser in an NGUI grid, starting at the Android DCIM folder. Awake records the
 * instance and the panel's starting position, then SetNewDirectory and SwitchDirectoryNow make a
 * path current. ReadDirectoryContents lists its subfolders and the files matching
 * SelectionPattern, strips the paths and sorts the names, and BuildContent rebuilds the grid
 * through creatItem. Each grid item's name ends in '|' and its index into m_directories or
 * m_matchingFiles, which is how item handlers map a click back to an entry. The CurrentDirectory,
 * SelectionPattern, BrowserType, DirectoryImage and FileImage setters each trigger a full re-read
 * or rebuild, and other components reach the browser through the static GetInstance.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class FileBrowser : MonoBehaviour
{
	public GameObject ngui_grid;
    /// <summary>
    /// Fixed row height, in pixels, applied to the CentredText style.
    /// </summary>
    private const	int			CURRENT_DIR_HEIGHT = 50;
    public GameObject ngui_UIDraggablePanel;
    public GameObject label;
    public GameObject itemPrefab;
    public GameObject imagePrefab;
	public UISprite backButtonImage;
	[SerializeField] private PopupClose		m_PopupClose;
	private PictureModel m_PictureModel;

    protected Texture2D		m_directoryImage = null;
    protected string		m_filePattern = null;
    protected FileBrowserType m_browserType;

    protected string		m_currentDirectory;
    protected string		m_newDirectory;

    /// <summary>
    /// Segments of the current path split on the platform separator; the root '/' gives a single
    /// empty segment.
    /// </summary>
    protected string[]		m_currentDirectoryParts;
    /// <summary>
    /// Subdirectory names without their parent path; grid item gridItem|i refers to entry i.
    /// </summary>
    protected string[]		m_directories;
    protected string[]		m_nonMatchingDirectories;
    protected string[]		m_files;
    /// <summary>
    /// Sorted bare names of the files matching SelectionPattern; image item names and
    /// GetSelectSocialPhotoPath both index into this array.
    /// </summary>
    protected string[]		m_matchingFiles;

    /// <summary>
    /// Name-plus-icon pairs that BuildContent builds from the name arrays below and above.
    /// </summary>
    protected GUIContent[]	m_filesWithImages;
    protected GUIContent[]	m_matchingFilesWithImages;
    protected GUIContent[]	m_directoriesWithImages;
    protected GUIContent[]	m_nonMatchingDirectoriesWithImages;

    protected bool			m_currentDirectoryMatches;
    /// <summary>
    /// Selection indexes are reset to -1, meaning nothing selected, whenever the directory changes.
    /// </summary>
    protected int			m_selectedFile;
    protected int			m_selectedDirectory;
    protected int			m_selectedNonMatchingDirectory;

    protected GUIStyle		m_centredText = null;

    protected string		m_name;
        
    protected Rect			m_screenRect;
        
    protected Vector2		m_scrollPosition = Vector2.zero;

    protected FinishedCallback	m_callback;

    /// <summary>
    /// Panel position and clip range captured in Awake; creatItem restores them so each new listing
    /// starts scrolled back to its origin.
    /// </summary>
    private Vector3 _mallGridPositoin;
    private Vector4 _mallGridClipRange;
	
	protected Texture2D		m_cutPicTexture;

	
	/// <summary>
	/// Set in Awake; if there are several FileBrowser objects, the last one to wake replaces the
	/// others here.
	/// </summary>
	static FileBrowser instance;

	public Texture2D imageDirectory;

    protected Texture2D		m_fileImage;
	
	/// <summary>
	/// Writes status text into the attached UILabel, which shows progress and load errors on
	/// screen.
	/// </summary>
	public void _showLabelWithString(string s)
	{
		label.GetComponent<UILabel>().text=s;
	}
	
	/// <summary>
	/// Returns null until some FileBrowser's Awake has run.
	/// </summary>
	public static FileBrowser GetInstance()
	{
		return instance;
	}
	
	public void Awake()
	{
		instance = this;
        // Screen rectangle with a 10-pixel margin on every side, e.g. a 1280x720 screen gives
        // 10,10,1260,700.
        m_screenRect = new Rect(10, 10, Screen.width - 20, Screen.height - 20);
        m_browserType = FileBrowserType.File;
        m_filePattern = "*.jpg";
        // Captured before any listing is built, so these values are the unscrolled state.
        _mallGridPositoin = ngui_UIDraggablePanel.GetComponent<UIPanel>().transform.localPosition;
        _mallGridClipRange = ngui_UIDraggablePanel.GetComponent<UIPanel>().clipRange;

        // Asks Android's Environment class, through JNI, for the public DCIM folder;
        // AndroidJavaClass works only in an Android player.
        AndroidJavaClass j_environment = new AndroidJavaClass("android.os.Environment");
        string j_str_DCIM = j_environment.GetStatic<string>("DIRECTORY_DCIM");
        string j_path = j_environment.CallStatic<AndroidJavaObject>("getExternalStoragePublicDirectory", j_str_DCIM).Call<string>("toString");
        // Runs after m_filePattern is set, so the first listing already filters by *.jpg and the
        // grid is filled during Awake.
        SetNewDirectory( j_path);
        SwitchDirectoryNow(); 
    }
        
	//测试代码  读取picture Byte
	private Texture2D showPictureWithFile()
	{
		string path = Application.dataPath + "/Resources/icon/picIco.dat";
		  FileStream fs = new FileStream(path, FileMode.Open);     
          //获取文件长度   
          long n = fs.Length;
          byte[] stream = new byte[n];   
          fs.Read(stream, 0, System.Convert.ToInt32(n));//读取文件流   
          fs.Close();  
          //新建一个Texture2D对象 
          Texture2D image = new Texture2D(4,4);
          //把Texture2D对象以流数据加载 
          image.LoadImage(stream);
		return image;
	}

    /// <summary>
    /// Only records the path; nothing is read from disk until SwitchDirectoryNow runs.
    /// </summary>
    protected void SetNewDirectory(string directory)
    {
        m_newDirectory = directory;
    }

    protected void SwitchDirectoryNow()
    {
        // Does nothing when no path is pending or the pending path equals the current one, so
        // setting the same directory again does not re-read it.
        if (m_newDirectory == null || m_currentDirectory == m_newDirectory)
            return;
            
        m_currentDirectory = m_newDirectory;
        m_scrollPosition = Vector2.zero;
        m_selectedDirectory = 
        m_selectedNonMatchingDirectory = m_selectedFile = -1;

        ReadDirectoryContents();
    }

    /// <summary>
    /// Re-reads m_currentDirectory from disk and rebuilds the grid. For /storage/emulated/0/DCIM
    /// the parts become '', storage, emulated, 0, DCIM. m_newDirectory is cleared at the end, so a
    /// later SwitchDirectoryNow needs a fresh SetNewDirectory first.
    /// </summary>
    protected void ReadDirectoryContents()
    {
        // The root '/' has no parent to match against, so it is handled on its own.
        if (m_currentDirectory == "/") //mac
        {
            m_currentDirectoryParts = new string[] { string.Empty };
            m_currentDirectoryMatches = false;
        }
        else
        {
            // Break current directory into hierarchical parts
            m_currentDirectoryParts = m_currentDirectory.Split(Path.DirectorySeparatorChar);

            // Check if the current directory matches
            if (SelectionPattern != null)
            {
                // GetDirectoryName returns null for a root path, which leaves matchingDirs empty
                // and the match flag false.
                string parentDir = Path.GetDirectoryName(m_currentDirectory);

                string[] matchingDirs = new string[0];

                if (parentDir != null)
                    matchingDirs = Directory.GetDirectories(parentDir, SelectionPattern);

                // The directory counts as matching when its parent's subfolders, filtered by the
                // pattern, include it by full path, e.g. a folder literally named x.jpg.
                m_currentDirectoryMatches = ((System.Array.IndexOf(matchingDirs, m_currentDirectory)) >= 0);
            }
            else
                m_currentDirectoryMatches = false;
        }

        // Subfolders are listed only in File mode.
        if (m_browserType == FileBrowserType.File)
        {
            // List the sub-directories
            m_directories = Directory.GetDirectories(m_currentDirectory);
            // Kept as an empty array so BuildContent can size its array from it.
            m_nonMatchingDirectories = new string[0];
        }

        // Get rid of path to make directories look nicer
        for (int i = 0; i < m_directories.Length; i++)
            m_directories[i] = m_directories[i].Substring(m_directories[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);

        // Find the directories and files we might be interested in
        if (SelectionPattern == null)
        {
            m_files = Directory.GetFiles(m_currentDirectory);

            m_matchingFiles = new string[0];
        }
        else
        {
            // With a pattern set, m_files holds the matching full paths, and the loop below copies
            // the same files into matchingFilesList in the order of the unfiltered listing.
            m_files = Directory.GetFiles(m_currentDirectory, SelectionPattern);

            string[] allFiles = Directory.GetFiles(m_currentDirectory);

            System.Collections.Generic.List<string> matchingFilesList = new System.Collections.Generic.List<string>();

            foreach (string file in allFiles)
            {
                // The list ends up holding the files that do match the pattern;
                // the grid draws its images from this list.
                if (System.Array.IndexOf(m_files, file) >= 0)
				{	
                    matchingFilesList.Add(file);
				}

            }

            m_matchingFiles = matchingFilesList.ToArray();

            // Get rid of paths
            for (int i = 0; i < m_matchingFiles.Length; i++)
                m_matchingFiles[i] = Path.GetFileName(m_matchingFiles[i]);


            // Sorting fixes the order that item indexes refer to, so it has to happen before
            // BuildContent builds the grid.
            System.Array.Sort(m_matchingFiles);
        }

        // Get rid of paths
        for (int i = 0; i < m_files.Length; i++)
            m_files[i] = Path.GetFileName(m_files[i]);


			// Sorted the same way as m_matchingFiles, so with a pattern set both arrays hold the
			// same names in the same order.
			System.Array.Sort(m_files);

		//BuildContent
        BuildContent();

        // Done !
        m_newDirectory = null;
    }
        
    /// <summary>
    /// Rebuilds the GUIContent arrays from the current name arrays and then the whole grid; the
    /// icon setters call it too, so changing an icon recreates every grid item.
    /// </summary>
    protected void BuildContent()
    {
        m_directoriesWithImages = new GUIContent[m_directories.Length];
        for (int i = 0; i < m_directoriesWithImages.Length; i++)
            m_directoriesWithImages[i] = new GUIContent(m_directories[i], m_directoryImage);
        m_nonMatchingDirectoriesWithImages = new GUIContent[m_nonMatchingDirectories.Length];
        for (int i = 0; i < m_nonMatchingDirectoriesWithImages.Length; i++)
            m_nonMatchingDirectoriesWithImages[i] = new GUIContent(m_nonMatchingDirectories[i], m_directoryImage);
        m_filesWithImages = new GUIContent[m_files.Length];
        for (int i = 0; i < m_filesWithImages.Length; i++)
            m_filesWithImages[i] = new GUIContent(m_files[i], m_fileImage);

        // Only sized, not filled; creatItem uses its length to decide how many image items to add.
        m_matchingFilesWithImages = new GUIContent[m_matchingFiles.Length];

		//新建grid item
		creatItem();
    }

	private Texture2D showPictureWithFile(string filePath)
	{
		  FileStream fs = new FileStream(filePath, FileMode.Open);     
          //获取文件长度   
          long n = fs.Length;
          byte[] stream = new byte[n];   
          fs.Read(stream, 0, System.Convert.ToInt32(n));//读取文件流   
          fs.Close();  
          //新建一个Texture2D对象 
          Texture2D image = new Texture2D(4,4);
          //把Texture2D对象以流数据加载 
          image.LoadImage(stream);
		return image;
	}
	
	/// <summary>
	/// Replaces every grid child with one item per subdirectory followed by one per matching file,
	/// then resets the scroll panel and lays the grid out again.
	/// </summary>
	public void creatItem()
	{
		foreach(Transform _child in ngui_grid.gameObject.transform)
		{
			// Destroy takes effect only at the end of the frame, so each child is deactivated
			// first to make it disappear at once while the new items are added in the same call.
			_child.gameObject.SetActive(false);
			Destroy(_child.gameObject);
		}
		
		for (int i=0;i<m_directoriesWithImages.Length;i++)
		{
			addItem(ngui_grid.gameObject, i);
		}

        for (int i = 0; i < m_matchingFilesWithImages.Length; i++)
        {
			_showLabelWithString("add image");
			addImage(ngui_grid.gameObject,i);
        }

        // A running SpringPanel keeps moving the panel toward its target, so it is stopped before
        // the saved position is restored.
        SpringPanel _grid_SpringPanel = ngui_UIDraggablePanel.GetComponent<SpringPanel>();
        if (_grid_SpringPanel)
        {
            _grid_SpringPanel.enabled = false;
        }
        ngui_UIDraggablePanel.GetComponent<UIPanel>().transform.localPosition = _mallGridPositoin;
        ngui_UIDraggablePanel.GetComponent<UIPanel>().clipRange = _mallGridClipRange;

        // Reposition lays the grid out now; setting repositionNow makes UIGrid lay it out again on
        // its next update.
        ngui_grid.GetComponent<UIGrid>().Reposition();
        ngui_grid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Adds a directory item named gridItem|index, e.g. gridItem|3 for m_directories[3];
    /// itemButtonEvent.buttonEvent parses that index back out.
    /// </summary>
    private void addItem(GameObject _grid, int index)
    {
        GameObject _item = NGUITools.AddChild(_grid, itemPrefab);
        _item.name = "gridItem|" + index;

        // Only direct children of the item are searched for the GridItemName label.
        foreach (Transform _child in _item.gameObject.transform)
        {
            if (_child.gameObject.name == "GridItemName")
            {
                UILabel _lable = _child.gameObject.GetComponent<UILabel>();
                _lable.text = m_directories[index];
            }
        }
    }

	private void addImage(GameObject _grid,int index)
	{
		GameObject _item = NGUITools.AddChild(_grid, imagePrefab);
		// The name carries the file name plus the index, so a click can be mapped back into
		// m_matchingFiles.
		_item.name = m_matchingFiles[index]+"|"+index;		
			
		// The image item is labelled with the file name; no thumbnail is loaded here.
		foreach(Transform _child in _item.gameObject.transform)
		{
			if(_child.gameObject.name=="GridItemName")
			{
				UILabel _lable=_child.gameObject.GetComponent<UILabel>();
				_lable.text=m_matchingFiles[index];
			}
		}
	}

  
    /// <summary>
    /// 下载 bytes
	/// 此版本不再加载图片 采用显示文件名的方式
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    private IEnumerator loadBundleSongList(string path,string name,UITexture item,int i)
	{
		 string url = "file:///" + path +"/"+ name;
		
		 
		_showLabelWithString("load image");
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error == null)
            {
                Texture2D tex = new Texture2D(4, 4);
                tex.LoadImage(www.bytes);

                m_matchingFilesWithImages[i] = new GUIContent(m_matchingFiles[i], tex);

          
                item.mainTexture = tex;
                item.gameObject.SetActive(false);
                yield return 1;

                item.gameObject.SetActive(true);
                
            }
            else
            {
				_showLabelWithString(www.error);
            }
        }

	}
    #region Properties

    /// <summary>
    /// 返回范围设置
    /// </summary>
    protected GUIStyle CentredText
    {
        get
        {
            // Built on first read; it copies GUI.skin's label style, so that first read has to
            // happen inside OnGUI.
            if (m_centredText == null)
            {
                m_centredText = new GUIStyle(GUI.skin.label);
                m_centredText.alignment = TextAnchor.MiddleCenter;
                m_centredText.fixedHeight = CURRENT_DIR_HEIGHT;
                m_centredText.fontSize = 20;
            }

            return m_centredText;
        }
    }
       
    /// <summary>
    /// The current directory
    /// </summary>
    //当前目录设置
    public string CurrentDirectory
    {
        get { return m_currentDirectory; }
        // Switches to the given path, then greys the back button when the new current path is a
        // root, where GetDirectoryName returns null.
        set
        {
            SetNewDirectory(value);
            SwitchDirectoryNow();
			if(Path.GetDirectoryName (m_currentDirectory)==null)
			{
				// Each RGBA channel is 100/255, giving a dim, half-transparent grey.
				backButtonImage.color=new Color(100/255f,100/255f,100/255f,100/255f); 
			}
			else
			{
				backButtonImage.color=new Color(1,1,1,1); 
			}
        }
    }

    //添加目录
    public string CurrentDirectoryWith(int i)
    {
        // m_directories holds bare names, so the parent path is combined back on, e.g.
        // /storage/emulated/0 and DCIM give /storage/emulated/0/DCIM, which is also returned.
        return CurrentDirectory = Path.Combine(m_currentDirectory, m_directories[i]);
    }

    public Texture2D CurrentImageDirectoryWith(int i)
    {
        // Makes sure the PictureModel singleton and its per-user folder exist.
        m_PictureModel = PictureModel.singlen();
        IOImageFile.getImage2BtyeWithPath(m_currentDirectory + "/" + m_matchingFiles[i]);
        return imageDirectory;
    }

    public string backCurrentDirectoryWith()
    {
		// At a root GetDirectoryName gives null; the setter then finds no pending path, stays in
		// the same folder and keeps the back button grey.
		return CurrentDirectory = Path.GetDirectoryName(m_currentDirectory);
    }
    /// <summary>
    /// A regexp used to limit files visible,	// 文件格式正则表达式
    /// </summary> 
    //文件类型过滤验证表达式
    public string SelectionPattern
    {
        get { return m_filePattern; }
        set
        {
            // Re-reads the current directory at once, so the new pattern rebuilds the grid
            // immediately.
            m_filePattern = value;
            ReadDirectoryContents();
        }
    }
    /// <summary>
    /// Directory image
    /// </summary>
    //目录图片赋值设置
    public Texture2D DirectoryImage
    {
        get { return m_directoryImage; }
        set
        {
            m_directoryImage = value;
            // Rebuilds the grid so its items are recreated with the new icon.
            BuildContent();
        }
    }

    public Texture2D cutPicTexture
    {
        get
        {
            // With no stored texture, each read returns a new blank 4x4 texture, which is not
            // kept.
            if (m_cutPicTexture != null)
            {
                return m_cutPicTexture;
            }
            else
            {
                return new Texture2D(4, 4);
            }
        }
        set
        {
            // Null is replaced with a blank 4x4 texture, so the field is non-null after any set.
            if (value != null)
            {
                m_cutPicTexture = value;
            }
            else
            {
                m_cutPicTexture = new Texture2D(4, 4);
            }
        }
    }
    /// <summary>
    /// File image
    /// </summary>
    //文件图片赋值设置
    public Texture2D FileImage
    {
        get { return m_fileImage; }
        set
        {
            m_fileImage = value;
            BuildContent();
        }
    }

    /// <summary>
    /// Can return directories only
    /// </summary>
    //路径类型设置
    public FileBrowserType BrowserType
    {
        get { return m_browserType; }
        set
        {
            m_browserType = value;
            // Re-reads the directory, because File mode decides whether subfolders are listed.
            ReadDirectoryContents();
        }
    }
        
    #endregion


    public string GetSelectSocialPhotoPath(int i)
    {
        // Joins with '/' rather than the platform separator, e.g. /storage/emulated/0/DCIM/a.jpg.
        return m_currentDirectory + "/" + m_matchingFiles[i];
    }

	
	#region PrivateMethods
	//5. close popup
	public void OnPopupClose()
	{
		// Closes the popup assigned in the inspector.
		m_PopupClose.Close();
	}
	#endregion

    /// <summary>
    /// Signature for a callback that receives a chosen path.
    /// </summary>
    public delegate void FinishedCallback(string path);
}
