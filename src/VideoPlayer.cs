/*
 * Holds a movie texture and an opacity. Setting either writes it to the screen material's
 * _MovieTex or _Opacity property, and the getters return the stored values.
 */
using UnityEngine;

public class VideoPlayer : CustomMaterialOnScreen {

    float opacity;

    MovieTexture movie;

    int movieTexID;
    int opacityID;
    
    public MovieTexture Movie
    {
        get
        {
            return movie;
        }

        set
        {
            movie = value;
            GetMaterialProperty("_MovieTex").SetValue(movie);
        }
    }

    public float Opacity
    {
        get
        {
            return opacity;
        }

        set
        {
            opacity = value;
            GetMaterialProperty("_Opacity").SetValue(opacity);
        }
    }

    // Use this for initialization
    void Start() {
        // The property IDs are cached here, while the setters look the properties up by name.
        movieTexID = Shader.PropertyToID("_MovieTex");
        opacityID = Shader.PropertyToID("_Opacity");
    }

    void Update() {
    }
}
