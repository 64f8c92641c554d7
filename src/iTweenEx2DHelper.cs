/*
 * Flashes an ex2D sprite. TintSprite starts a coroutine that swaps in an additive shader and
 * tweens the colour from mid grey to white over half of time. It waits for that tween to finish,
 * tweens back to grey over the other half, then sets white, restores the original shader and calls
 * action.
 */
using UnityEngine;
using System.Collections;

public class iTweenEx2DHelper : Singleton<iTweenEx2DHelper>
{
    public Shader m_AdditiveShader;
    
    public void TintSprite(exSprite sprite, float time, System.Action action)
    {
        StartCoroutine(_TintSprite(sprite, time, action));
    }

    public IEnumerator _TintSprite(exSprite sprite, float time, System.Action action)
    {
        // The shader is looked up by name only when none was assigned.
        if (m_AdditiveShader == null)
        {
            m_AdditiveShader = Shader.Find("ex2D/Alpha Blended Additive");
        }

        // Kept so the second tween's completion can put it back.
        Shader baseShader = sprite.renderer.material.shader;
        sprite.renderer.material.shader = m_AdditiveShader;
        
        sprite.color = new Color(0.5f, 0.5f, 0.5f, sprite.color.a);

        // Raised by the first tween's completion. The loop below polls it once per frame, so the
        // second tween starts only after the first ends; with time 1, each half lasts 0.5 s.
        int counter = 0;

        iTween.ValueTo(sprite.gameObject,
            iTween.Hash(
                    "from", new Color(0.5f, 0.5f, 0.5f, sprite.color.a),
                    "to", Color.white,
                    "time", time * 0.5f,
                    "onupdate", (System.Action<Color>)((Color c) =>
                    {
                        sprite.color = c;
                    }),
                    "oncomplete", (System.Action<Color>)((Color c) =>
                    {
                        sprite.color = c;

                        counter++;
                    })
                )
        );

        while (counter < 1)
        {
            yield return new WaitForEndOfFrame();   // 一旦1フレーム待つ
        }

        iTween.ValueTo(sprite.gameObject,
            iTween.Hash(
                    "from", Color.white,
                    "to", new Color(0.5f, 0.5f, 0.5f, sprite.color.a),
                    "time", time * 0.5f,
                    "onupdate", (System.Action<Color>)((Color c) =>
                    {
                        sprite.color = c;
                    }),
                    "oncomplete", (System.Action<Color>)((Color c) =>
                    {
                        sprite.color = Color.white;

                        sprite.renderer.material.shader = baseShader;

                        if (action != null)
                        {
                            action();
                        }
                    })
                )
        );
    }
}
